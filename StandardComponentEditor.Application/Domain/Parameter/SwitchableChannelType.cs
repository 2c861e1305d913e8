/*
 * Channel whose direction may switch between Input and Output. Without an argument it defaults to
 * Input.
 */
namespace StandardComponentEditor.Application.Domain.Parameter;

internal class SwitchableChannelType : ChannelType
{
   public SwitchableChannelType(ChannelTypeEnum value = ChannelTypeEnum.Input) : base(value)
   {
   }

   public override string ToString()
   {
      return $"{nameof(SwitchableChannelType)} [{nameof(Value)}={Value}]";
   }
}
