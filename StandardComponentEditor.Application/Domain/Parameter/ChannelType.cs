/*
 * Value object allowing only the Input and Output channel directions. SwitchableChannelType
 * subclasses it.
 */
using AgentModel;

namespace StandardComponentEditor.Application.Domain.Parameter;

internal class ChannelType : ValueObject<ChannelType>
{
   public ChannelTypeEnum Value { get; }

   public ChannelType(ChannelTypeEnum value)
   {
      // None and Switchable throw ArgumentException; switchability is expressed by the subclass
      // instead.
      if (value is not (ChannelTypeEnum.Output or ChannelTypeEnum.Input))
      {
         throw new ArgumentException(null, nameof(value));
      }

      Value = value;
   }

   protected override IEnumerable<object> GetEqualityAttributes()
   {
      yield return Value;
   }

   public override string ToString()
   {
      return $"{nameof(ChannelType)} [{nameof(Value)}={Value}]";
   }
}
