using AgentModel.Contract;
using AgentModel.Implementations;
using StandardComponentEditor.Application.Messages;

namespace StandardComponentEditor.Application.Repositories;

/// <summary>
/// A repository is an agent: it handles one message at a time, and answers an ask with what its
/// handler returns. ResetRepository clears it.
/// </summary>
internal abstract class RepositoryAgent<TAggregate> : IRepositoryAgent<TAggregate>
{
    private readonly IReplyAgent _self;

    protected RepositoryAgent(IAgent<Exception> errorHandler)
    {
        ErrorHandler = errorHandler;
        _self = Agent.Start(Agent.NameFromType(this), Handle, errorHandler.Send);
    }

    public string Name => _self.Name;

    protected IAgent<Exception> ErrorHandler { get; }

    public Task Send(object message) => _self.Send(message);

    public Task<T> Ask<T>(object message) => _self.Ask<T>(message);

    public Task<TAggregate> Ask(object message) => _self.Ask<TAggregate>(message);

    public StopWaiting Stop() => _self.Stop();

    protected abstract Task<object?> HandleAgentMessage(object msg);

    protected abstract void Clear();

    private Task<object?> Handle(object msg)
    {
        if (msg is not ResetRepository)
        {
            return HandleAgentMessage(msg);
        }

        Clear();

        return Reply(null);
    }

    protected static Task<object?> Reply(object? answer) => Task.FromResult(answer);
}
