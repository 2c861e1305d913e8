/*
 * Rolls back parameter changes for the component with the given id.
 */
namespace StandardComponentEditor.Application;

public interface IRollbackParameterChangesService
{
    Task RollbackParametersBy(Guid componentId);
}
