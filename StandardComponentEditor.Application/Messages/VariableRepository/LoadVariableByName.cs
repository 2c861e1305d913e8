/*
 * Query message asking the variable repository for a variable by name.
 */
namespace StandardComponentEditor.Application.Messages.VariableRepository
{
    internal class LoadVariableByName
    {
        public LoadVariableByName(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
