/*
 * Parameterless query message asking the variable repository for its variables.
 */
namespace StandardComponentEditor.Application.Messages.VariableRepository
{
    internal class LoadAllVariables
    {
        public LoadAllVariables()
        {
        }
    }
}
