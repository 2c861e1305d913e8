/*
 * Visibility levels. Only Visible makes ShowParameterData.IsVisible true.
 */
namespace StandardComponentEditor.Application.Domain.Parameter;

public enum VisibilityType
{
    None,
    Visible,
    Hidden,
    EngineeringMode
}
