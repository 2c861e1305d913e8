using System.Text.Json;
using AgentModel;
using AgentModel.Contract;
using AgentModel.Implementations;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Application.Messages.ParameterRepository;

namespace StandardComponentEditor.Application;

/// <summary>
/// Writes a component's parameters to its file as a JSON array of DeserializedData entries, one per
/// parameter in the repository's order, and reads such a file back.
/// </summary>
internal sealed class ParameterSerializer : IAgent
{
    private static readonly JsonSerializerOptions Options = new() { WriteIndented = true };

    private readonly IReplyAgent _parameterRepository;
    private readonly IAgent _self;

    public ParameterSerializer(IAgent<Exception> errorHandler, IRepositoryAgent<Domain.Parameter.Parameter> parameterRepository)
    {
        _parameterRepository = parameterRepository;
        _self = Agent.Start(Agent.NameFromType(this), HandleAgentMessage, errorHandler.Send);
    }

    public string Name => _self.Name;

    public Task Send(object message) => _self.Send(message);

    public StopWaiting Stop() => _self.Stop();

    private Task HandleAgentMessage(object msg) =>
        msg switch
        {
            Serialize m => Handle(m),
            Deserialize m => Handle(m),
            _ => throw new UnhandledMessageException(Name, msg)
        };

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
