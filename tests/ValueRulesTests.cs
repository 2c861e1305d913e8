using StandardComponentEditor.Application;
using StandardComponentEditor.Infrastructure;

namespace StandardComponentEditor.Tests;

public class ValueRulesTests
{
    [Theory]
    [InlineData("1,5", typeof(double), true, "1.5")]
    [InlineData("1", typeof(bool), true, "True")]
    [InlineData("0", typeof(bool), true, "False")]
    [InlineData("1e400", typeof(double), false, "")]
    [InlineData("300", typeof(byte), false, "")]
    public void Converter_takes_separator_booleans_and_refuses_overflow(string text, Type type, bool converts, string stored)
    {
        var converter = new ParameterValueConverter();

        Assert.Equal(converts, converter.TryConvertFrom(text, type, out var value));
        Assert.Equal(stored, converter.ConvertTo(value));
    }

    [Fact]
    public void Unknown_type_names_it_in_the_error()
    {
        var error = Assert.Throws<KeyNotFoundException>(() => ParameterTypeFactory.GetType("NOPE"));

        Assert.Contains("NOPE", error.Message);
    }
}
