/*
 * Query message asking the variable repository for a variable by its unique id.
 */
using System;

namespace StandardComponentEditor.Application.Messages.VariableRepository
{
    internal class LoadVariableByUniqueId
    {
        public LoadVariableByUniqueId(Guid variableId)
        {
            VariableId = variableId;
        }

        public Guid VariableId { get; }
    }
}
