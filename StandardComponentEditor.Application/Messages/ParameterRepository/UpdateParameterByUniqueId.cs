/*
 * Message asking the parameter repository to run an asynchronous update on the parameter with the
 * given id, plus an optional domain event handler.
 */
using System;
using System.Threading.Tasks;
using AgentModel;
using StandardComponentEditor.Application.Domain.Parameter;
using FunctionalProgramming;

namespace StandardComponentEditor.Application.Messages.ParameterRepository
{
    internal sealed class UpdateParameterByUniqueId
    {
        internal UpdateParameterByUniqueId(
            Func<Option<Parameter>, Task> update,
            Guid parameterUId,
            DomainEventHandler handler = null)
        {
            Update = update;
            ParameterUId = parameterUId;
            Handler = handler;
        }

        /// <summary>
        /// Receives the lookup result as an Option; both update services in this code throw when it
        /// is empty.
        /// </summary>
        internal Func<Option<Parameter>, Task> Update { get; }

        internal Guid ParameterUId { get; }

        internal DomainEventHandler Handler { get; }
    }
}
