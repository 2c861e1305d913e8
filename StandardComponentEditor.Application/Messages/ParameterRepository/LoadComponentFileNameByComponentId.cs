/*
 * Query message asking the parameter repository for a component's file name by component id.
 */
using System;

namespace StandardComponentEditor.Application.Messages.ParameterRepository
{
    internal class LoadComponentFileNameByComponentId
    {
        public LoadComponentFileNameByComponentId(Guid componentId)
        {
            ComponentId = componentId;
        }

        public Guid ComponentId { get; }
    }
}
