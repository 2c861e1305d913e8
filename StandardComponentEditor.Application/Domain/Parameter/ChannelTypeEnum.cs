/*
 * Channel directions. ChannelType itself accepts only Input and Output.
 */
namespace StandardComponentEditor.Application.Domain.Parameter;

public enum ChannelTypeEnum
{
    None,
    Input,
    Output,
    Switchable
}
