// Stand-in for the maker's TargetParser library (not served by any registry): the channel
// configuration of a module, read from an ioconfig.json text.
using System.Text.Json;

namespace TargetParser;

/// <summary>
/// A module's channels; its type and mode are the fallback for channels without their own.
/// </summary>
public sealed class InputOutputConfiguration
{
    private static readonly JsonSerializerOptions Options = new() { PropertyNameCaseInsensitive = true };

    public string? Name { get; init; }

    public string? DisplayName { get; init; }

    public string? Description { get; init; }

    public string? Type { get; init; }

    public string? Mode { get; init; }

    public IReadOnlyList<Channel> Channels { get; init; } = [];

    public static InputOutputConfiguration Parse(string json) =>
        JsonSerializer.Deserialize<InputOutputConfiguration>(json, Options)
        ?? throw new JsonException("The configuration is empty.");
}

public sealed class Channel
{
    public string? Id { get; init; }

    public string? Name { get; init; }

    public string? DisplayName { get; init; }

    public string? Description { get; init; }

    public string? Type { get; init; }

    public string? Mode { get; init; }

    public string? FixVariableName { get; init; }

    public string? DefaultVariableName { get; init; }

    public string? DefaultValue { get; init; }

    public string? MinValue { get; init; }

    public string? MaxValue { get; init; }

    public string? Visible { get; init; }

    public string? Editable { get; init; }

    public IReadOnlyList<Channel>? SubChannels { get; init; }

    /// <summary>
    /// Bit numbers (keys) to the names of their channels (values).
    /// </summary>
    public Dictionary<string, string>? BitMask { get; init; }
}
