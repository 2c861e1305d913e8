// Stand-in for the maker's AgentModel.Contract library (not served by any registry): the agent
// interfaces that the plug-in's services talk through.
namespace AgentModel.Contract;

/// <summary>
/// An agent takes messages into its queue and handles them one at a time, in order.
/// </summary>
public interface IAgent
{
    string Name { get; }

    /// <summary>
    /// Queues the message; the task completes once it is queued, not once it is handled.
    /// </summary>
    Task Send(object message);

    StopWaiting Stop();
}

public interface IAgent<in T>
{
    Task Send(T message);
}

public interface IReplyAgent : IAgent
{
    /// <summary>
    /// Queues the message and completes with the handler's answer, cast to T.
    /// </summary>
    Task<T> Ask<T>(object message);
}

public interface IRepositoryAgent<TAggregate> : IReplyAgent
{
    Task<TAggregate> Ask(object message);
}

/// <summary>
/// What stopping an agent returns: the agent takes no more messages once stopped.
/// </summary>
public sealed class StopWaiting
{
}
