/*
 * Converts parameter values between text and typed objects under the invariant culture. Parsing
 * trims the text, turns a comma into a dot for float and double, maps "0" and "1" to booleans,
 * then calls Convert.ChangeType. Any failure, including an infinite float or double, returns false
 * with a null result.
 */
using StandardComponentEditor.Application;
using System;
using System.Globalization;

namespace StandardComponentEditor.Infrastructure
{
    internal class ParameterValueConverter : IParameterValueConverter
    {
        private const string FalseValue = "0";
        private const string TrueValue = "1";
        private const string FloatSeparator = ".";
        private const string Separator = ",";

        public bool TryConvertFrom(string value, Type type, out object result)
        {
            try
            {
                var convertibleValue = CoerceValue(value, type);
                result = Convert.ChangeType(convertibleValue, type, CultureInfo.InvariantCulture);

                // Text that parses to infinity is thrown as overflow, so the catch below reports
                // it as a failure.
                if (type == typeof(float) && float.IsInfinity((float)result))
                {
                    throw new OverflowException();
                }
                else if (type == typeof(double) && double.IsInfinity((double)result))
                {
                    throw new OverflowException();
                }

                return true;
            }
            catch (Exception)
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Float keeps 7 significant digits and double 14, so 0.1f prints as "0.1".
        /// </summary>
        public string ConvertTo(object value) => value switch
        {
            float convertedFloat => convertedFloat.ToString("G7", CultureInfo.InvariantCulture),
            double convertedDouble => convertedDouble.ToString("G14", CultureInfo.InvariantCulture),
            null => string.Empty,
            _ => value.ToString()
        };

        private static string CoerceValue(string value, Type type)
        {
            var s = value.Trim();
            if (type == typeof(double) || type == typeof(float))
            {
                // For example, "1,5" becomes "1.5", which the invariant culture parses.
                s = s.Replace(Separator, FloatSeparator);
            }
            if (type == typeof(bool))
            {
                // Other text, such as "true", passes through unchanged to ChangeType.
                s = s switch
                {
                    FalseValue => false.ToString(),
                    TrueValue => true.ToString(),
                    _ => s,
                };
            }
            return s;
        }
    }
}
