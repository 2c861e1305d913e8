/*
 * Message asking the parameter repository to apply a synchronous update to the parameters bound to
 * the named variable, with an optional domain event handler.
 */
using System;
using System.Collections.Generic;
using AgentModel;
using StandardComponentEditor.Application.Domain.Parameter;
using FunctionalProgramming;

namespace StandardComponentEditor.Application.Messages.ParameterRepository
{
    internal sealed class UpdateParameterByVariableName
    {
        internal UpdateParameterByVariableName(
            Action<IReadOnlyList<Parameter>> update,
            string variableName,
            DomainEventHandler handler = null)
        {
            Update = update;
            VariableName = variableName;
            Handler = handler;
        }

        /// <summary>
        /// Gets the found parameters as a read-only list and returns nothing.
        /// </summary>
        public Action<IReadOnlyList<Parameter>> Update { get; }

        internal string VariableName { get; }

        internal DomainEventHandler Handler { get; }
    }
}
