/*
 * Editability levels. Only Editable makes ShowParameterData.IsEditable true.
 */
namespace StandardComponentEditor.Application.Domain.Parameter;

public enum EditabilityType
{
   NotEditable,
   Editable,
   EngineeringMode
}
