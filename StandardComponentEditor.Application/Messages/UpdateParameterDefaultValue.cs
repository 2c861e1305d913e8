/*
 * Message sent to the presenter with a parameter's id and its stored default value after an edit.
 */
using System;

namespace StandardComponentEditor.Application.Messages
{
    public class UpdateParameterDefaultValue
    {
        public UpdateParameterDefaultValue(Guid parameterUniqueId, string value)
        {
            ParameterUniqueId = parameterUniqueId;
            DefaultValue = value;
        }

        public Guid ParameterUniqueId { get; }

        public string DefaultValue { get; }
    }
}
