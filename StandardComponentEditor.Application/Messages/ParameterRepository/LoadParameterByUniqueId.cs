/*
 * Query message asking the parameter repository for one parameter by its unique id.
 */
using System;

namespace StandardComponentEditor.Application.Messages.ParameterRepository
{
    public sealed class LoadParameterByUniqueId
    {
        public LoadParameterByUniqueId(Guid parameterUId)
        {
            ParameterUId = parameterUId;
        }

        public Guid ParameterUId { get; }
    }
}
