/*
 * Initializes the component with the given id from file content and its file name.
 */
namespace StandardComponentEditor.Application;

public interface IInitializeComponentFromFileService
{
   Task InitializeFrom(string componentContent, string fileName, Guid componentId);
}
