/*
 * Query message asking the variable repository for the variable names of one program.
 */
namespace StandardComponentEditor.Application.Messages.VariableRepository
{
    internal class LoadVariableNamesByProgramName
    {
        public LoadVariableNamesByProgramName(string programName)
        {
            ProgramName = programName;
        }

        internal string ProgramName { get; }
    }
}
