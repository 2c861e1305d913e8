/*
 * Parses strings into a runtime Type using the try pattern, and formats objects back to strings.
 */
namespace StandardComponentEditor.Application;

public interface IParameterValueConverter
{
    bool TryConvertFrom(string value, Type type, out object result);
    string ConvertTo(object value);
}
