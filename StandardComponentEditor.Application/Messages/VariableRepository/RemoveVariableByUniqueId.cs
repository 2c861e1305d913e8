/*
 * Message asking the variable repository to remove the variable with the given id, with an
 * optional domain event handler.
 */
using System;
using AgentModel;

namespace StandardComponentEditor.Application.Messages.VariableRepository
{
    internal class RemoveVariableByUniqueId
    {
        public RemoveVariableByUniqueId(Guid uniqueId, DomainEventHandler handler = null)
        {
            UniqueId = uniqueId;
            Handler = handler;
        }

        public Guid UniqueId { get; }

        public DomainEventHandler Handler { get; }
    }
}
