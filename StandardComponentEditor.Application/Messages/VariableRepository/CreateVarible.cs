/*
 * Message asking the variable repository to store a new variable aggregate, with an optional
 * domain event handler that defaults to null.
 */
using AgentModel;
using StandardComponentEditor.Application.Domain.Variable;

namespace StandardComponentEditor.Application.Messages.VariableRepository
{
    internal sealed class CreateVarible
    {
        public CreateVarible(
            Variable aggregate,
            DomainEventHandler handler = null)
        {
            Aggregate = aggregate;
            Handler = handler;
        }

        internal Variable Aggregate { get; }

        internal DomainEventHandler Handler { get; }
    }
}
