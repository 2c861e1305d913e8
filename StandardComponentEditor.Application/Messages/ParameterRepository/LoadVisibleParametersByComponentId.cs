/*
 * Query message asking the parameter repository for the visible parameters of one component.
 */
using System;

namespace StandardComponentEditor.Application.Messages.ParameterRepository
{
    internal class LoadVisibleParametersByComponentId
    {
        public LoadVisibleParametersByComponentId(Guid componentId)
        {
            ComponentId = componentId;
        }

        internal Guid ComponentId { get; }
    }
}
