/*
 * Value object for a variable name qualified by its program name.
 */
using System.Collections.Generic;
using AgentModel;

namespace StandardComponentEditor.Application.Domain.Variable
{
    internal class VariableName : ValueObject<VariableName>
    {
        public VariableName(string name, string programName)
        {
            Name = name;
            ProgramName = programName;
            // For program "Main" and name "x", FullName is "Main.x"; equality uses only this
            // joined string, so letter case matters.
            FullName = ProgramName + "." + Name;
        }
        internal string Name { get; }

        internal string ProgramName { get; }

        public string FullName { get; }

        protected override IEnumerable<object> GetEqualityAttributes()
        {
            yield return FullName;
        }
    }
}
