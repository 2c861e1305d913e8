/*
 * Message asking the parameter repository to update the parameters of one component, with an
 * optional domain event handler.
 */
using System;
using System.Collections.Generic;
using AgentModel;
using StandardComponentEditor.Application.Domain.Parameter;
using FunctionalProgramming;

namespace StandardComponentEditor.Application.Messages.ParameterRepository
{
    internal sealed class UpdateParametersByComponentUId
    {
        public UpdateParametersByComponentUId(
            Func<FList<Parameter>, IEnumerable<Parameter>> update,
            Guid componentUid,
            DomainEventHandler handler = null)
        {
            Update = update;
            ComponentUid = componentUid;
            Handler = handler;
        }

        /// <summary>
        /// Maps the component's current parameter list to the sequence of parameters the update
        /// produces.
        /// </summary>
        public Func<FList<Parameter>, IEnumerable<Parameter>> Update { get; }

        public Guid ComponentUid { get; }

        public DomainEventHandler Handler { get; }
    }
}
