/*
 * Query message asking the parameter repository for the parameters bound to the named variable.
 */
namespace StandardComponentEditor.Application.Messages.ParameterRepository
{
    internal class LoadParametersByBindedVariableName
    {
        public LoadParametersByBindedVariableName(string bindedVariableName)
        {
            BindedVariableName = bindedVariableName;
        }

        internal string BindedVariableName { get; }
    }
}
