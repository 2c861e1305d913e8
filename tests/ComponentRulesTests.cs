/*
 * Checks the rules a component keeps when it is added and when its values are edited. Data builds
 * one ParameterData from defaults, so each case changes only the arguments it names. Add runs
 * AddNewComponentService on fresh repositories and reads the stored parameters back by component
 * id. The view tests open the Demo component through the plug-in with Harness.Open. They then poll
 * the rows, because edits travel through agents before any result is shown.
 */
using AgentModel.Contract;
using Avalonia.Headless.XUnit;
using FunctionalProgramming;
using StandardComponentEditor.Application;
using StandardComponentEditor.Application.BoundaryObjects;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Application.Messages.ParameterRepository;
using StandardComponentEditor.Application.Repositories;
using StandardComponentEditor.Infrastructure;
using static StandardComponentEditor.Tests.Harness;

namespace StandardComponentEditor.Tests;

public class ComponentRulesTests
{
    /// <summary>
    /// Arguments left out are passed as null. The bit-mask flag is true exactly when bitNames is
    /// given: for example, ["A", "B", "C"] gives true and a three-item FList in the same order,
    /// because ToFList reverses the items and then adds each one at the front.
    /// </summary>
    private static ParameterData Data(
        string type = "BYTE",
        ChannelTypeEnum mode = ChannelTypeEnum.Input,
        string? fix = null,
        string? predefined = null,
        string[]? bitNames = null,
        int? bitMaskLength = null,
        string? validBits = null,
        FList<ParameterData>? subParameters = null) =>
        new("P", type, mode, fix!, predefined!, null!, null!, null!, VisibilityType.Visible, EditabilityType.Editable,
            "P", "", subParameters!, "G", null, bitNames is not null, bitNames?.ToFList()!, bitMaskLength, validBits, 9);

    /// <summary>
    /// Each call gets a new Harness, and with it its own temporary folder with ioconfig.json.
    /// Nothing stored by one case can reach another. The list is materialised so that the tests can
    /// index the rows.
    /// </summary>
    private static async Task<List<Parameter>> Add(ParameterData data)
    {
        var harness = new Harness();
        var parameters = new ParameterRepository(harness);
        var service = new AddNewComponentService(parameters, new ParameterValueConverter(),
            new ParameterSerializer(harness, parameters), new ComponentRepository(harness));
        var componentId = Guid.NewGuid();

        await service.Add(componentId, harness.Folder, "C", FList<ParameterData>.Empty.AddFirst(data));

        return (await parameters.Ask<IEnumerable<Parameter>>(new LoadParametersByComponentId(componentId))).ToList();
    }

    /// <summary>
    /// The three cases follow the test name. Three bit names face four set bits in "00001111". Four
    /// names come with a length of 4 on the default BYTE type. Both variable-name arguments are
    /// given at once.
    /// </summary>
    public static TheoryData<ParameterData> InvalidData => new()
    {
        Data(bitNames: ["A", "B", "C"], bitMaskLength: 8, validBits: "00001111"),
        Data(bitNames: ["A", "B", "C", "D"], bitMaskLength: 4, validBits: "00001111"),
        Data(fix: "Main.A", predefined: "Main.B"),
    };

    [Theory]
    [MemberData(nameof(InvalidData))]
    public async Task A_component_refuses_bit_names_off_the_valid_bits_a_length_off_the_type_and_two_variables(ParameterData data)
    {
        await Assert.ThrowsAsync<InvalidOperationException>(() => Add(data));
    }

    [Fact]
    public async Task A_mode_other_than_input_output_or_switchable_splits_into_an_input_and_an_output()
    {
        var subParameter = Data(mode: ChannelTypeEnum.Output);

        var parameters = await Add(Data(mode: ChannelTypeEnum.None, subParameters: FList<ParameterData>.Empty.AddFirst(subParameter)));

        Assert.Equal(["P", "P@I", "P@O"], parameters.Select(p => p.Name));
        Assert.Equal([parameters[0].UniqueId], parameters[1].Children);
        Assert.Empty(parameters[2].Children);
        Assert.Equal([ChannelTypeEnum.Input, ChannelTypeEnum.Output], parameters.Skip(1).Select(p => p.ChannelType.Value));
    }

    [Fact]
    public void A_built_parent_waits_until_every_child_of_it_is_built()
    {
        // The tree is 0 over 1 and 2, and 2 over 3. The flat list puts the root ahead of its
        // children, so the translation must wait until both children are built. Only then does a
        // single component with nested children come out.
        Parameter P(int id, params Parameter[] children) => new(Guid.NewGuid(), Guid.Empty, "P", VisibilityType.Visible,
            EditabilityType.Editable, new ChannelType(ChannelTypeEnum.Input), ParameterTypeFactory.GetType("INT"),
            ParameterValue.AsEmpty(), null, id) { Children = children.Select(c => c.UniqueId).ToArray() };
        Parameter leaf = P(1), nestedLeaf = P(3), nested = P(2, nestedLeaf);

        var built = Assert.Single(Translator.To([P(0, leaf, nested), leaf, nested, nestedLeaf]));

        Assert.Equal([1, 2], built.Children.Select(c => c.Id));
        Assert.Equal(3, built.Children[1].Children.Single().Id);
    }

    /// <summary>
    /// Temperature INT and Setpoint REAL are added to Main before the edit. The stored text equals
    /// the input in every row. Only the error differs: none when the name binds, a type mismatch
    /// for INT against REAL, and a type error for the literal "abc".
    /// </summary>
    [AvaloniaTheory]
    [InlineData("Temperature", "Main.Temperature", "Main.Temperature", null)]
    [InlineData("Speed", "Main.Setpoint", "Main.Setpoint", "The parameter type INT does not match the variable type REAL.")]
    [InlineData("Speed", "abc", "abc", "The value does not match the parameter type.")]
    public async Task A_value_binds_the_predefined_name_first_then_a_variable_then_keeps_a_literal(
        string parameter, string input, string stored, string? error)
    {
        var harness = await Open();
        await harness.Plugin.AddNewVariableService.AddNewVariable(Guid.NewGuid(), "Temperature", "Main", "INT");
        await harness.Plugin.AddNewVariableService.AddNewVariable(Guid.NewGuid(), "Setpoint", "Main", "REAL");

        await harness.EditValue(parameter, input);

        // The indexer gives the error text of the named column, or null. ShowUntil asks for the
        // rows again, because the binding passes through several agents.
        await harness.ShowUntil(() => harness.Node(parameter)["Value"] == error && harness.Node(parameter).Value == stored);
    }

    [AvaloniaFact]
    public async Task The_presenter_replaces_a_parameters_errors_and_marks_the_title_once()
    {
        var harness = await Open();
        var speed = harness.Node("Speed");

        // The second message carries its text in its second argument, which the view shows under
        // DefaultValue. Value then turning null shows that the second message replaced the first
        // error instead of adding to it.
        await harness.Presenter.Send(new UpdateParameterErrors(speed.UniqueGuid, [new ParameterError("first")]));
        await harness.Presenter.Send(new UpdateParameterErrors(speed.UniqueGuid, [new ParameterError(null, "second")]));
        await Until(() => speed["DefaultValue"] == "second");
        Assert.Null(speed["Value"]);

        // Two edits mark the title once, with one asterisk. Editing Speed back to an empty value
        // removes the mark again.
        await harness.EditValue("Speed", "5");
        await harness.EditValue("Speed", "6");
        Assert.Equal("Demo*", harness.Presenter.Title);
        await harness.EditValue("Speed", "");
        Assert.Equal("Demo", harness.Presenter.Title);
    }

    /// <summary>
    /// "missing" points to a folder that does not exist. "" combines to the project folder itself,
    /// which exists but holds no ioconfig.json, because the harness writes that file only into its
    /// own Folder. ThrowsAnyAsync also accepts subclasses of IOException.
    /// </summary>
    [Theory]
    [InlineData("missing", "Can't find project folder")]
    [InlineData("", "Can't find ioconfig.json")]
    public async Task A_component_needs_its_project_folder_and_ioconfig(string subfolder, string error)
    {
        var harness = new Harness();
        var folder = Directory.CreateDirectory(Path.Combine(harness.Folder, "project")).FullName;

        var exception = await Assert.ThrowsAnyAsync<IOException>(() => harness.Plugin.AddComponent(Path.Combine(folder, subfolder), "Demo"));

        Assert.Equal(error, exception.Message);
    }
}
