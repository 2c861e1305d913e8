// Stand-in for the maker's AgentModel library (not served by any registry): domain building blocks
// (value objects, aggregates, commands, domain events) and the base class of agent services.
using AgentModel.Contract;
using AgentModel.Implementations;

namespace AgentModel;

/// <summary>
/// Equal when the equality attributes are equal, in order.
/// </summary>
public abstract class ValueObject<T> : IEquatable<T>
    where T : ValueObject<T>
{
    protected abstract IEnumerable<object> GetEqualityAttributes();

    public bool Equals(T? other) =>
        other is not null
        && other.GetType() == GetType()
        && GetEqualityAttributes().SequenceEqual(other.GetEqualityAttributes());

    public override bool Equals(object? obj) => Equals(obj as T);

    public override int GetHashCode() =>
        GetEqualityAttributes().Aggregate(17, (hash, attribute) => hash * 31 + (attribute?.GetHashCode() ?? 0));

    public static bool operator ==(ValueObject<T>? left, ValueObject<T>? right) =>
        left is null ? right is null : left.Equals(right);

    public static bool operator !=(ValueObject<T>? left, ValueObject<T>? right) => !(left == right);
}

public abstract class AggregateCommand
{
}

/// <summary>
/// An aggregate changes only through the commands it registers handlers for.
/// </summary>
public abstract class AggregateRoot<TKey>
{
    private readonly Dictionary<Type, Action<AggregateCommand>> _handlers = new();

    public abstract TKey UniqueId { get; }

    protected void RegisterHandler<TCommand>(Action<TCommand> handler)
        where TCommand : AggregateCommand =>
        _handlers[typeof(TCommand)] = command => handler((TCommand)command);

    public void Execute(AggregateCommand command)
    {
        if (!_handlers.TryGetValue(command.GetType(), out var handler))
        {
            throw new UnhandledMessageException(GetType().Name, command);
        }

        handler(command);
    }
}

public abstract class DomainEvent
{
}

/// <summary>
/// The callback that a repository raises its domain events to.
/// </summary>
public sealed class DomainEventHandler
{
    private readonly Func<DomainEvent, Task> _handler;

    public DomainEventHandler(Func<DomainEvent, Task> handler)
    {
        _handler = handler;
    }

    public Task Handle(DomainEvent domainEvent) => _handler(domainEvent);
}

public interface IDomainHandlers
{
    DomainEventHandler RegisterHandler<TEvent>(Func<TEvent, Task> handler)
        where TEvent : DomainEvent;

    DomainEventHandler RegisterHandler<TEvent>(Action<TEvent> handler)
        where TEvent : DomainEvent;
}

public interface IDomainEventHandler<in TEvent>
    where TEvent : DomainEvent
{
    Task Handle(TEvent @event);
}

public sealed class UnhandledMessageException : Exception
{
    public UnhandledMessageException(string agentName, object message)
        : base($"{agentName} has no handler for {message.GetType().Name}.")
    {
    }
}

/// <summary>
/// An agent service: the messages it receives go to the handlers registered for their type, one at
/// a time; a message of a type with no handler is dropped, and a handler's exception goes to the
/// error agent.
/// </summary>
public abstract class BaseAgent : IAgent
{
    private readonly Dictionary<Type, Func<object, Task>> _handlers = new();
    private readonly IAgent _self;

    protected BaseAgent(IAgent<Exception> errorHandler)
    {
        _self = Agent.Start(Agent.NameFromType(this), Handle, errorHandler.Send);
    }

    public string Name => _self.Name;

    public Task Send(object message) => _self.Send(message);

    public StopWaiting Stop() => _self.Stop();

    protected void RegisterHandler<T>(Func<T, Task> handler) =>
        _handlers[typeof(T)] = message => handler((T)message);

    private Task Handle(object message) =>
        _handlers.TryGetValue(message.GetType(), out var handler) ? handler(message) : Task.CompletedTask;
}
