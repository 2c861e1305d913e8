/*
 * Turns a parsed input/output configuration into ParameterData records, one per top-level channel,
 * and converts sub-channels recursively with the same method. A channel without its own data type
 * or mode takes the configuration's, and every record carries the configuration's display name and
 * description as its root module. Mode, visibility and editability text is looked up in
 * case-insensitive tables, and bit-mask keys are folded into a binary string. From returns a
 * deferred Select, so conversion errors surface only when the result is enumerated.
 */
using FunctionalProgramming;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using StandardComponentEditor.Application.BoundaryObjects;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Infrastructure.Properties;
using TargetParser;

namespace StandardComponentEditor.Infrastructure.Adapters;

internal static class Translator
{
    public static IEnumerable<ParameterData> From(InputOutputConfiguration ioConfiguration)
    {
        return ioConfiguration.Channels.Select(channelData => CreateParameterData(channelData, ioConfiguration));
    }

    /// <summary>
    /// Keys are matched ignoring case, so "Visible" and "ENGINEERING MODE" both resolve.
    /// </summary>
    private static readonly Dictionary<string, VisibilityType> ParameterVisibilityMapping =
        new(StringComparer.OrdinalIgnoreCase)
        {
            { "visible", VisibilityType.Visible },
            { "none", VisibilityType.Hidden },
            { "engineering mode", VisibilityType.EngineeringMode }
        };

    private static readonly Dictionary<string, ChannelTypeEnum> ParameterChannelMapping =
        new(StringComparer.OrdinalIgnoreCase)
        {
            { "I", ChannelTypeEnum.Input },
            { "Q", ChannelTypeEnum.Output },
            { "switchable", ChannelTypeEnum.Switchable }
        };

    private static readonly Dictionary<string, EditabilityType> ParameterEditableMapping =
        new(StringComparer.OrdinalIgnoreCase)
        {
            { "editable", EditabilityType.Editable },
            { "none", EditabilityType.NotEditable },
            { "engineering mode", EditabilityType.EngineeringMode }
        };

    /// <summary>
    /// Throws InvalidOperationException when the name is missing, when neither the channel nor the
    /// configuration gives a type or a mode, or when the id is not an integer. Unknown visibility
    /// or editability text throws ArgumentException.
    /// </summary>
    private static ParameterData CreateParameterData(Channel channel, InputOutputConfiguration ioConfig)
    {
        var name = channel.Name;
        if (name is null)
        {
            throw new InvalidOperationException(string.Format(Resources.InvalidParameterNameInTarget, channel.Name));
        }

        var dataType = channel.Type;
        // The configuration type is used only when the channel's own type is null, and the
        // exception fires only when both are null.
        dataType ??= ioConfig.Type ?? throw new InvalidOperationException();

        var channelType = FromChannelMode(
            (channel.Mode ?? ioConfig.Mode) ?? throw new InvalidOperationException());

        var fixVariable = channel.FixVariableName;
        var defaultVariable = channel.DefaultVariableName;
        var defaultValue = channel.DefaultValue;
        var minValue = channel.MinValue;
        var maxValue = channel.MaxValue;

        var visibilityType = FromVisibilityType(channel.Visible);
        var editability = FromEditabilityType(channel.Editable);

        // Name was checked for null above, so displayName is never null here.
        var displayName = channel.DisplayName ?? channel.Name;

        var description = channel.Description;
        // Sub-channels receive the same configuration rather than their parent channel, so they
        // inherit its type, mode and root module data.
        var subChannels = channel.SubChannels is { } channels
            ? channels.Select(subChannel => CreateParameterData(subChannel, ioConfig)).ToFList()
            : null;
        var rootModuleName = ioConfig.DisplayName ?? ioConfig.Name;
        var rootModuleDescription = ioConfig.Description;

        // Without a bit mask, hasBitMask is false and the other three bit-mask fields are null.
        var hasBitMask = channel.BitMask is not null;
        var values = channel.BitMask?.Values.ToFList();
        var bitMaskCount = channel.BitMask?.Count;
        var validBits = channel.BitMask?.Keys;

        var validBitsMask = validBits is not null ? ToValidBitsMask(validBits) : null;

        // A null or non-numeric Id fails TryParse and throws.
        if (!int.TryParse(channel.Id, out var channelId))
        {
            throw new InvalidOperationException();
        }

        return new ParameterData(
            name,
            dataType,
            channelType,
            fixVariable,
            defaultVariable,
            defaultValue,
            minValue,
            maxValue,
            visibilityType,
            editability,
            displayName,
            description,
            subChannels,
            rootModuleName,
            rootModuleDescription,
            hasBitMask,
            values,
            bitMaskCount,
            validBitsMask,
            channelId
        );
    }

    /// <summary>
    /// Null defaults to Visible, and any text not in the table throws.
    /// </summary>
    private static VisibilityType FromVisibilityType(string? visibilityType)
    {
        if (visibilityType is null)
        {
            return VisibilityType.Visible;
        }

        if (!ParameterVisibilityMapping.TryGetValue(visibilityType, out var parsedVisibility))
        {
            throw new ArgumentException(string.Format(Resources.InvalidParameterVisibility, visibilityType), nameof(visibilityType));
        }

        return parsedVisibility;
    }

    private static EditabilityType FromEditabilityType(string? editabilityType)
    {
        if (editabilityType is null)
        {
            return EditabilityType.Editable;
        }

        if (!ParameterEditableMapping.TryGetValue(editabilityType, out var parsedEditability))
        {
            throw new ArgumentException(string.Format(Resources.InvalidParameterEditability, editabilityType), nameof(editabilityType));
        }

        return parsedEditability;
    }

    private static ChannelTypeEnum FromChannelMode(string channelMode)
    {
        // The lookup result is ignored, so an unrecognised mode yields default(ChannelTypeEnum)
        // instead of an exception.
        ParameterChannelMapping.TryGetValue(channelMode, out var parsedChannelType);
        return parsedChannelType;
    }

    // Converts the list of valid bits to a binary combination
    private static string ToValidBitsMask(IEnumerable<string> validBits)
    {
        // Example: keys "0" and "2" give 1 | 4 = 5, which is returned as "101". No keys give "0",
        // and a repeated key changes nothing.
        var value = 0;
        foreach (var b in validBits)
        {
            if (!int.TryParse(b, out var bit))
            {
                throw new InvalidOperationException();
            }
            // Shift binds tighter than |, so this ORs in a single bit. C# takes an int shift count
            // modulo 32, so "33" sets the same bit as "1".
            value = value | 1 << bit;
        }
        return Convert.ToString(value, 2);
    }
}
