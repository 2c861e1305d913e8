/*
 * Saves the parameters of the component with the given id, asynchronously.
 */
namespace StandardComponentEditor.Application;

public interface ISaveParametersService
{
   Task Save(Guid componentId);
}
