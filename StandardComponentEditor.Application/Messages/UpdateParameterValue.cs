/*
 * Message sent to the presenter with a parameter's id and the value text stored after an edit.
 */
using System;

namespace StandardComponentEditor.Application.Messages
{
    public sealed class UpdateParameterValue
    {
        public UpdateParameterValue(Guid parameterUniqueId, string value)
        {
            ParameterUniqueId = parameterUniqueId;
            Value = value;
        }

        public Guid ParameterUniqueId { get; }

        public string Value { get; }
    }
}
