/*
 * Base for parameter types that pair a CLR type with a type name; each subclass must report its
 * size through SizeOf.
 */
using System;
using System.Collections.Generic;
using AgentModel;
using StandardComponentEditor.Application.Domain.Variable;

namespace StandardComponentEditor.Application.Domain.Parameter
{
    internal abstract class BaseParameterType : ValueObject<BaseParameterType>
    {
        protected BaseParameterType(Type type, TypeName name)
        {
            MappedType = type;
            Name = name;
        }

        public Type MappedType { get; }

        public TypeName Name { get; }

        public abstract uint SizeOf();

        /// <summary>
        /// Equality uses both values, so two types with the same name but different mapped types
        /// are not equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityAttributes()
        {
            yield return MappedType;
            yield return Name;
        }
    }
}
