/*
 * Query message asking the parameter repository for the parameters of one component.
 */
using System;

namespace StandardComponentEditor.Application.Messages.ParameterRepository
{
    internal class LoadParametersByComponentId
    {
        public LoadParametersByComponentId(Guid componentId)
        {
            ComponentId = componentId;
        }

        internal Guid ComponentId { get; }
    }
}
