/*
 * Domain event recording which VariableName was removed. Unlike VariableStored, its member and
 * constructor are public.
 */
using AgentModel;
using Variable = StandardComponentEditor.Application.Domain.Variable.Variable;
using VariableName = StandardComponentEditor.Application.Domain.Variable.VariableName;

namespace StandardComponentEditor.Application.Domain.Events;

internal class VariableRemoved : DomainEvent
{
   public VariableName VariableName { get; }
   
   public VariableRemoved(VariableName variableName)
   {
      VariableName = variableName;
   }
}
