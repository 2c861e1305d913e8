/*
 * Message sent to the presenter with a parameter's id and the errors found by its latest update;
 * an empty list means the edit raised none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandardComponentEditor.Application.BoundaryObjects;

namespace StandardComponentEditor.Application.Messages
{
    public sealed class UpdateParameterErrors
    {
        public UpdateParameterErrors(
            Guid parameterUniqueId,
            IEnumerable<ParameterError> parameterErrors)
        {
            ParameterUniqueId = parameterUniqueId;
            ParameterErrors = parameterErrors.ToArray();
        }

        public Guid ParameterUniqueId { get; }

        public IReadOnlyCollection<ParameterError> ParameterErrors { get; }
    }
}
