/*
 * Checks a parameter against a candidate value or a bound variable's type, returning a localized
 * error message or null when the check passes.
 */
using System;
using AgentModel;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Properties;

namespace StandardComponentEditor.Application.Domain
{
    internal class ValidateParameterService : IValidateParameterService
    {
        public string ValidateValue(Parameter.Parameter parameter, object value)
        {
            return IsValueOutOfParameterBounds(value, parameter.MinValue, parameter.MaxValue)
                ? Resources.GoingBeyondRangeOfAcceptableValues
                : null;
        }

        public string ValidateVariable(Parameter.Parameter parameter, TypeName variableType)
        {
            // The message is formatted with the parameter's type name first and the variable's
            // type name second.
            return parameter.Type.Name != variableType
                ? string.Format(Resources.IncongruityOfVariableAndParameterTypes, parameter.Type.Name.Value, variableType.Value)
                : null;
        }

        private static bool IsValueOutOfParameterBounds(object value, object minValue, object maxValue)
        {
            // A value that doesn't implement IComparable can't be range-checked, so it throws
            // InvalidOperationException.
            if (!(value is IComparable comparableValue))
            {
                throw new InvalidOperationException();
            }

            // A null bound means no limit on that side; for example, with min 0 and no max, 500
            // passes and -1 fails.
            bool LowerThanMin() => minValue != null && comparableValue.CompareTo(minValue) < 0;
            bool GreaterThanMax() => maxValue != null && comparableValue.CompareTo(maxValue) > 0;

            return LowerThanMin() | GreaterThanMax();
        }
    }
}
