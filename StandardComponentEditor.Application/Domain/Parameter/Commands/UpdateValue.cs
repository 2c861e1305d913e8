/*
 * Command carrying the new BaseParameterValue for Parameter.Value.
 */
using AgentModel;

namespace StandardComponentEditor.Application.Domain.Parameter.Commands;

internal sealed class UpdateValue : AggregateCommand
{
   public BaseParameterValue Value { get; }

   public UpdateValue(BaseParameterValue value)
   {
      Value = value;
   }
}
