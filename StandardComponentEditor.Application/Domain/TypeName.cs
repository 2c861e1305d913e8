/*
 * Value object wrapping a non-blank type name string, compared without regard to letter case.
 */
using System;
using System.Collections.Generic;
using AgentModel;

namespace StandardComponentEditor.Application.Domain
{
    internal class TypeName : ValueObject<TypeName>
    {
        internal TypeName(
            string value)
        {
            // Null, empty and whitespace-only names are all rejected with ArgumentNullException.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentNullException(nameof(value));
            }

            Value = value;
        }

        public string Value { get; }

        protected override IEnumerable<object> GetEqualityAttributes()
        {
            // Lower-casing with the invariant culture makes "Int" and "INT" equal.
            yield return Value.ToLowerInvariant();
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}={2}]", nameof(TypeName), nameof(Value), Value);
        }
    }
}
