/*
 * Parameterless query message asking the variable repository for variable names.
 */
namespace StandardComponentEditor.Application.Messages.VariableRepository
{
    internal class LoadAllVariableNames
    {
        public LoadAllVariableNames()
        {
        }
    }
}
