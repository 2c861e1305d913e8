/*
 * Removes the variable identified by a Guid, asynchronously.
 */
namespace StandardComponentEditor.Application;

public interface IRemoveVariableService
{
    Task RemoveBy(Guid variableId);
}
