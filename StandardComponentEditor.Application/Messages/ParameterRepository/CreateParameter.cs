/*
 * Message asking the parameter repository to store a parameter aggregate, with an optional domain
 * event handler that defaults to null.
 */
using AgentModel;
using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application.Messages.ParameterRepository
{
    internal sealed class CreateParameter
    {
        internal CreateParameter(Parameter aggregate, DomainEventHandler handler = null)
        {
            Aggregate = aggregate;
            Handler = handler;
        }

        internal Parameter Aggregate { get; }

        internal DomainEventHandler Handler { get; }
    }
}
