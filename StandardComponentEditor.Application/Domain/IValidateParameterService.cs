/*
 * Checks a candidate value, or a variable's type name, against a parameter and reports the outcome
 * as a nullable string.
 */
using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application.Domain;

internal interface IValidateParameterService
{
    string? ValidateValue(Parameter.Parameter parameter, object? value);
    string? ValidateVariable(Parameter.Parameter parameter, TypeName variableType);
}
