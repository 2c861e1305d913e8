/*
 * Returns variable names for the parameter with the given Guid.
 */
namespace StandardComponentEditor.Application;

public interface IShowVariableNamesService
{
    Task<IEnumerable<string>> Show(Guid parameterGuid);
}
