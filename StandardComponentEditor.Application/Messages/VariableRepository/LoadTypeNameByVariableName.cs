/*
 * Query message asking the variable repository for the type name of the named variable.
 */
namespace StandardComponentEditor.Application.Messages.VariableRepository
{
    internal class LoadTypeNameByVariableName
    {
        public LoadTypeNameByVariableName(
            string variableName)
        {
            VariableName = variableName;
        }
        public string VariableName { get; set; }
    }
}
