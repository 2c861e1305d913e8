using AgentModel;
using AgentModel.Contract;
using AgentModel.Implementations;
using FunctionalProgramming;
using StandardComponentEditor.Application.Domain.Component;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Application.Messages.ComponentRepository;

namespace StandardComponentEditor.Application.Repositories;

/// <summary>
/// Keeps components as snapshots.
/// </summary>
internal sealed class ComponentRepository : IRepositoryAgent<Component>
{
    private readonly Dictionary<Guid, ComponentSnapshot> _snapshots = new();
    private readonly IReplyAgent _self;

    public ComponentRepository(IAgent<Exception> errorHandler)
    {
        _self = Agent.Start(Agent.NameFromType(this), HandleAgentMessage, errorHandler.Send);
    }

    public string Name => _self.Name;

    public Task Send(object message) => _self.Send(message);

    public Task<T> Ask<T>(object message) => _self.Ask<T>(message);

    public Task<Component> Ask(object message) => _self.Ask<Component>(message);

    public StopWaiting Stop() => _self.Stop();

    private Task<object?> HandleAgentMessage(object msg) =>
        msg switch
        {
            CreateComponent m => Store(m.Aggregate),
            LoadComponentNameByUniqueId m => Reply(_snapshots.TryGetValue(m.UniqueId, out var snapshot)
                ? Option<string>.Some(new Component(snapshot).Name)
                : Option<string>.None),
            ResetRepository => Reset(),
            _ => throw new UnhandledMessageException(Name, msg)
        };

    private Task<object?> Store(Component component)
    {
        _snapshots[component.UniqueId] = component.CreateSnapshot();

        return Reply(null);
    }

    private Task<object?> Reset()
    {
        _snapshots.Clear();

        return Reply(null);
    }

    private static Task<object?> Reply(object? answer) => Task.FromResult(answer);
}
