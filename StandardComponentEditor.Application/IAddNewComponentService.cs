/*
 * Adds a component from its id, path, name and ParameterData tree, returning a string.
 */
using FunctionalProgramming;
using StandardComponentEditor.Application.BoundaryObjects;

namespace StandardComponentEditor.Application;

public interface IAddNewComponentService
{
    Task<string> Add(Guid componentUId, string componentPath, string componentName, FList<ParameterData> parameterData);
}
