/*
 * Aggregate for a program variable, identified by a Guid and holding its qualified name and its
 * type name; all three are fixed at construction.
 */
using System;
using AgentModel;

namespace StandardComponentEditor.Application.Domain.Variable
{
    internal sealed class Variable : AggregateRoot<Guid>
    {
        public override Guid UniqueId { get; }
        internal TypeName TypeName { get; }
        internal VariableName VariableName { get; }

        public Variable(
            Guid uniqueId,
            VariableName name,
            TypeName typeName)
        {
            UniqueId = uniqueId;
            VariableName = name;
            TypeName = typeName;
        }
    }
}
