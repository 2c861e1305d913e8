/*
 * Domain event carrying a variable's id, name, type name, owning program name and a validity flag;
 * VariableChangedEventHandler upserts the variable when IsValid is true and removes it otherwise.
 */
using System;
using AgentModel;

namespace StandardComponentEditor.Application.Domain.Variable
{
    public class VariableChanged : DomainEvent
    {
        public VariableChanged(Guid variableUId, string name, string typeName, bool isValid, string programName)
        {
            VariableUId = variableUId;
            Name = name;
            TypeName = typeName;
            IsValid = isValid;
            ProgramName = programName;
        }

        public Guid VariableUId { get; }

        public string Name { get; }

        public string TypeName { get; }

        public bool IsValid { get; }

        public string ProgramName { get; }
    }
}
