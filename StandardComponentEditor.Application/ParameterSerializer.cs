using System.Text.Json;
using AgentModel;
using AgentModel.Contract;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Application.Messages.ParameterRepository;

namespace StandardComponentEditor.Application;

/// <summary>
/// Writes a component's parameters to its file as a JSON array of DeserializedData entries, one per
/// parameter in the repository's order, and reads such a file back.
/// </summary>
internal sealed class ParameterSerializer : BaseAgent
{
    private static readonly JsonSerializerOptions Options = new() { WriteIndented = true };

    private readonly IReplyAgent _parameterRepository;

    public ParameterSerializer(IAgent<Exception> errorHandler, IRepositoryAgent<Domain.Parameter.Parameter> parameterRepository)
        : base(errorHandler)
    {
        _parameterRepository = parameterRepository;
        RegisterHandler<Serialize>(Handle);
        RegisterHandler<Deserialize>(Handle);
    }

    /// <summary>
    /// A component without parameters is written as an empty array.
    /// </summary>
    private async Task Handle(Serialize m)
    {
        var parameters = await _parameterRepository.Ask<IEnumerable<Domain.Parameter.Parameter>?>(
            new LoadParametersByComponentId(m.ComponentId)) ?? [];

        await File.WriteAllTextAsync(m.FileName, JsonSerializer.Serialize(
            parameters.Select(p => new DeserializedData
            {
                Description = p.Description ?? string.Empty,
                DefaultValue = p.DefaultValue?.ToString()!,
                ChannelType = (int)p.ChannelType.Value,
                Value = p.Value.AsString(),
                ChannelId = p.ChannelId
            }),
            Options));

        if (m.Sender is not null)
        {
            await m.Sender.Send(new SerializeResult(m.ComponentId));
        }
    }

    /// <summary>
    /// The given content is read; when it is empty, the file is.
    /// </summary>
    private async Task Handle(Deserialize m)
    {
        var content = string.IsNullOrEmpty(m.ComponentContent)
            ? await File.ReadAllTextAsync(m.FileName)
            : m.ComponentContent;
        var data = JsonSerializer.Deserialize<DeserializedData[]>(content) ?? [];

        await m.Sender.Send(new DeserializeResult(m.ComponentId, content, data));
    }
}
