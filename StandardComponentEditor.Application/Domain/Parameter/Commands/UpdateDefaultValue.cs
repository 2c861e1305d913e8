/*
 * Command carrying an untyped default value, possibly null, which Parameter stores unchanged.
 */
using AgentModel;

namespace StandardComponentEditor.Application.Domain.Parameter.Commands;

internal class UpdateDefaultValue : AggregateCommand
{
   public UpdateDefaultValue(object? value)
   {
      Value = value;
   }

   public object? Value { get; }
}
