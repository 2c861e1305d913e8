// Stand-in for the maker's AgentModel.Implementations library (not served by any registry): agents
// that really queue their messages and handle them one at a time, in order.
using System.Threading.Channels;
using AgentModel.Contract;

namespace AgentModel.Implementations;

public static class Agent
{
    /// <summary>
    /// Starts an agent whose handler only acts. The handler runs on the given scheduler (the
    /// default one when none is given); its exceptions go to the error handler.
    /// </summary>
    public static IAgent Start(
        string name,
        Func<object, Task> handler,
        Func<Exception, Task> errorHandler,
        TaskScheduler? TaskScheduler = null) =>
        Start(name, async message =>
        {
            await handler(message);
            return null;
        }, errorHandler, TaskScheduler);

    /// <summary>
    /// Starts an agent whose handler answers; the answer is what <see cref="IReplyAgent.Ask{T}"/>
    /// returns.
    /// </summary>
    public static IReplyAgent Start(
        string name,
        Func<object, Task<object?>> handler,
        Func<Exception, Task> errorHandler,
        TaskScheduler? TaskScheduler = null) =>
        new QueueAgent(name, handler, errorHandler, TaskScheduler ?? System.Threading.Tasks.TaskScheduler.Default);

    public static string NameFromType(object owner) => owner.GetType().Name;

    private sealed class QueueAgent : IReplyAgent
    {
        private readonly Channel<(object Message, TaskCompletionSource<object?>? Reply)> _queue =
            Channel.CreateUnbounded<(object, TaskCompletionSource<object?>?)>(new UnboundedChannelOptions { SingleReader = true });

        private readonly Func<object, Task<object?>> _handler;
        private readonly Func<Exception, Task> _errorHandler;

        public QueueAgent(
            string name,
            Func<object, Task<object?>> handler,
            Func<Exception, Task> errorHandler,
            TaskScheduler scheduler)
        {
            Name = name;
            _handler = handler;
            _errorHandler = errorHandler;
            Task.Factory.StartNew(Loop, CancellationToken.None, TaskCreationOptions.DenyChildAttach, scheduler)
                .Unwrap();
        }

        public string Name { get; }

        public Task Send(object message) => _queue.Writer.WriteAsync((message, null)).AsTask();

        public async Task<T> Ask<T>(object message)
        {
            var reply = new TaskCompletionSource<object?>(TaskCreationOptions.RunContinuationsAsynchronously);
            await _queue.Writer.WriteAsync((message, reply));
            return (T)(await reply.Task)!;
        }

        public StopWaiting Stop()
        {
            _queue.Writer.TryComplete();
            return new StopWaiting();
        }

        private async Task Loop()
        {
            while (await _queue.Reader.WaitToReadAsync())
            {
                while (_queue.Reader.TryRead(out var item))
                {
                    try
                    {
                        var answer = await _handler(item.Message);
                        item.Reply?.SetResult(answer);
                    }
                    catch (Exception exception)
                    {
                        item.Reply?.SetException(exception);
                        await _errorHandler(exception);
                    }
                }
            }
        }
    }
}

/// <summary>
/// Makes the callbacks that repositories raise their domain events to.
/// </summary>
public sealed class DomainHandlers : IDomainHandlers
{
    public DomainEventHandler RegisterHandler<TEvent>(Func<TEvent, Task> handler)
        where TEvent : DomainEvent =>
        new(domainEvent => domainEvent is TEvent e ? handler(e) : Task.CompletedTask);

    public DomainEventHandler RegisterHandler<TEvent>(Action<TEvent> handler)
        where TEvent : DomainEvent =>
        RegisterHandler<TEvent>(e =>
        {
            handler(e);
            return Task.CompletedTask;
        });
}
