// Stand-in for the maker's EditorModule library (not served by any registry): the host's message
// system and tab document, and the messages that the host receives from a built component.
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using AgentModel.Contract;
using AgentModel.Implementations;
using CommunityToolkit.Mvvm.ComponentModel;
using UniformResourceName;

namespace EditorModule.MessageSystem
{
    public interface IEventHandler
    {
    }

    public interface ISequentiallyMessageDispatcher : IEventHandler
    {
        void RegisterHandler<T>(Func<T, Task> handler);

        /// <summary>
        /// Queues the message for the handlers registered for its type.
        /// </summary>
        Task Send(object message);
    }

    /// <summary>
    /// Hands one message at a time, in order, to every handler registered for its exact type; a
    /// handler's exception goes to the error agent.
    /// </summary>
    public sealed class SequentiallyMessageDispatcher : ISequentiallyMessageDispatcher
    {
        private readonly Dictionary<Type, List<Func<object, Task>>> _handlers = new();
        private readonly IAgent _self;

        public SequentiallyMessageDispatcher(IAgent<Exception> errorHandler)
        {
            _self = Agent.Start(Agent.NameFromType(this), Dispatch, errorHandler.Send);
        }

        public void RegisterHandler<T>(Func<T, Task> handler)
        {
            lock (_handlers)
            {
                if (!_handlers.TryGetValue(typeof(T), out var handlers))
                {
                    _handlers[typeof(T)] = handlers = [];
                }

                handlers.Add(message => handler((T)message));
            }
        }

        public Task Send(object message) => _self.Send(message);

        private async Task Dispatch(object message)
        {
            Func<object, Task>[] handlers;
            lock (_handlers)
            {
                handlers = _handlers.TryGetValue(message.GetType(), out var registered) ? [.. registered] : [];
            }

            foreach (var handler in handlers)
            {
                await handler(message);
            }
        }
    }

    public interface IMessageChannel<in T>
    {
        Task Send(T message);
    }

    /// <summary>
    /// A document shown in one of the host's tabs.
    /// </summary>
    public abstract class TabDocument : ObservableObject
    {
        private string _title = string.Empty;

        protected TabDocument(Guid uniqueId)
        {
            UniqueId = uniqueId;
        }

        public Guid UniqueId { get; }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public abstract Urn DocumentUrn { get; }

        public abstract bool IsModified();
    }
}

namespace EditorModule.Messages
{
    public sealed class Parameter
    {
        public int Id { get; init; }

        public string? Value { get; init; }

        public string? DefaultValue { get; init; }

        public bool? IsSwitchableAsInput { get; init; }

        public bool IsBitMask { get; init; }

        public ReadOnlyCollection<Parameter> Children { get; init; } = ReadOnlyCollection<Parameter>.Empty;
    }

    public sealed class BuildedNestedComponent
    {
    }

    public sealed class BuildedStandardComponent
    {
        public Guid UniqueId { get; init; }

        public string Name { get; init; } = string.Empty;

        public ImmutableArray<Parameter> Properties { get; init; } = [];

        public ImmutableArray<BuildedNestedComponent> Children { get; init; } = [];
    }
}

namespace EditorModule.Messages.CommandResults
{
    public sealed class BuildComponentResult
    {
        public BuildedStandardComponent? BuildedComponent { get; init; }
    }
}
