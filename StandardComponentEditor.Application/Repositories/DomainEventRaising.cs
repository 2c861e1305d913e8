using AgentModel;
using AgentModel.Contract;

namespace StandardComponentEditor.Application.Repositories;

internal static class DomainEventRaising
{
    /// <summary>
    /// Raises the event to the message's handler, when one is given, without waiting for it: the
    /// handler may ask this repository or another one that is waiting on this one. A handler's
    /// fault goes to the error agent.
    /// </summary>
    internal static void Raise(this DomainEventHandler? handler, DomainEvent domainEvent, IAgent<Exception> errorHandler)
    {
        handler?.Handle(domainEvent).ContinueWith(
            task => errorHandler.Send(task.Exception!.GetBaseException()),
            TaskContinuationOptions.OnlyOnFaulted);
    }
}
