/*
 * Message asking the variable repository to update the variable with the given id.
 */
using System;
using AgentModel;
using StandardComponentEditor.Application.Domain.Variable;
using FunctionalProgramming;

namespace StandardComponentEditor.Application.Messages.VariableRepository
{
    internal sealed class UpdateVariableByUniqueId
    {
        internal UpdateVariableByUniqueId(
            Func<Option<Variable>, Variable> update,
            Guid variableUId,
            DomainEventHandler handler = null)
        {
            Update = update;
            VariableUId = variableUId;
            Handler = handler;
        }

        /// <summary>
        /// Gets the lookup result as an Option and returns the variable to store, so a missing one
        /// can be created.
        /// </summary>
        internal Func<Option<Variable>, Variable> Update { get; }

        internal Guid VariableUId { get; }

        internal DomainEventHandler Handler { get; }
    }
}
