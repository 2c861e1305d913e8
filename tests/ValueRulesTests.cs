/*
 * Tests value handling in the editor: converting text to typed values, looking up parameter types
 * by name, range checks with optional bounds, and turning an input/output module configuration
 * into parameter data. Each test builds its own subject and checks results or exception types,
 * with no state shared between tests.
 */
using StandardComponentEditor.Application;
using StandardComponentEditor.Application.Domain;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Infrastructure;
using Translator = StandardComponentEditor.Infrastructure.Adapters.Translator;
using TargetParser;

namespace StandardComponentEditor.Tests;

public class ValueRulesTests
{
    /// <summary>
    /// A comma is accepted as the decimal separator, 1 and 0 become booleans, and values too large
    /// for double or byte are refused, after which ConvertTo yields an empty string.
    /// </summary>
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

    /// <summary>
    /// ValidateValue returns non-null only when the value is out of range: 12 passes with no max,
    /// -5 passes with no min, and -1 and 12 both fall outside 0 to 10.
    /// </summary>
    [Theory]
    [InlineData(0, null, 12, false)]
    [InlineData(null, 10, -5, false)]
    [InlineData(0, 10, -1, true)]
    [InlineData(0, 10, 12, true)]
    public void A_missing_bound_leaves_that_side_open(int? min, int? max, int value, bool outOfRange)
    {
        var parameter = new Parameter(Guid.NewGuid(), Guid.NewGuid(), "P", VisibilityType.Visible, EditabilityType.Editable,
            new ChannelType(ChannelTypeEnum.Input), ParameterTypeFactory.GetType("DINT"), ParameterValue.AsEmpty(), null, 1,
            minValue: min, maxValue: max);

        Assert.Equal(outOfRange, new ValidateParameterService().ValidateValue(parameter, value) != null);
    }

    [Fact]
    public void Translator_falls_back_to_the_modules_type_and_mode_and_packs_valid_bits()
    {
        var data = Translator.From(InputOutputConfiguration.Parse("""
            { "name": "M", "type": "INT", "mode": "Q", "channels": [
              { "id": "1", "name": "A" },
              { "id": "2", "name": "B", "type": "BYTE", "mode": "IQ", "bitMask": { "0": "X", "2": "Y", "3": "Z" } } ] }
            """)).ToArray();

        // Channel A sets no type or mode, so it takes the module's "INT" and "Q", which maps to
        // Output.
        Assert.Equal(("INT", ChannelTypeEnum.Output, "M"), (data[0].ParameterType, data[0].ParameterMode, data[0].GroupDisplayName));
        // Mode "IQ" maps to None; named bits 0, 2 and 3, written from bit 3 down to bit 0, give
        // "1101", and the length counts the three named bits.
        Assert.Equal((ChannelTypeEnum.None, "1101", 3), (data[1].ParameterMode, data[1].ValidBitsInChannelVariableBitMask, data[1].BitMaskLength));
        Assert.Equal(["X", "Y", "Z"], data[1].BitMaskChannelNames);
    }

    [Theory]
    [InlineData("""{ "type": "INT", "mode": "I", "channels": [ { "id": "1", "name": "A", "visible": "sometimes" } ] }""", typeof(ArgumentException))]
    [InlineData("""{ "type": "INT", "mode": "I", "channels": [ { "id": "one", "name": "A" } ] }""", typeof(InvalidOperationException))]
    [InlineData("""{ "mode": "I", "channels": [ { "id": "1", "name": "A" } ] }""", typeof(InvalidOperationException))]
    public void Translator_refuses_a_bad_visibility_id_or_missing_type(string json, Type error)
    {
        // ToArray enumerates the result so that any error raised during enumeration surfaces
        // inside Assert.Throws.
        Assert.Throws(error, () => Translator.From(InputOutputConfiguration.Parse(json)).ToArray());
    }
}
