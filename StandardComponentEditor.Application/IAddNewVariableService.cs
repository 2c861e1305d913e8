/*
 * Adds a named variable for an id; the program and type names are optional.
 */
namespace StandardComponentEditor.Application;

public interface IAddNewVariableService
{
	Task AddNewVariable(Guid id, string variableName, string? programName, string? typeName);
}
