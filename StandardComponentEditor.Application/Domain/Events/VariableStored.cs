/*
 * Domain event carrying the VariableName of a variable that was stored.
 */
using AgentModel;
using StandardComponentEditor.Application.Domain.Variable;

namespace StandardComponentEditor.Application.Domain.Events;

internal class VariableStored : DomainEvent
{
   internal VariableName VariableName { get; }

   internal VariableStored(VariableName variableName)
   {
      VariableName = variableName;
   }
}
