/*
 * Handles a ShowParametersInEditor command asynchronously.
 */
using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application;

public interface IShowParametersInEditorService
{
    Task Handle(ShowParametersInEditor c);
}
