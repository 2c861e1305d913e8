/*
 * Domain event carrying only the Guid of the parameter that was stored.
 */
using AgentModel;
using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application.Domain.Events;

internal class ParameterStored : DomainEvent
{
   internal Guid ParameterUId { get; }

   internal ParameterStored(Guid parameterUId)
   {
      ParameterUId = parameterUId;
   }
}
