/*
 * Runs the plug-in the way the host joins it. Each test opens a new Harness with the Demo
 * component, then drives one service, the presenter or the dispatcher, and checks the component
 * file, the shown rows or the host's channels. Results arrive through agents, so checks poll with
 * Until, or with Show and ShowUntil when the rows must be asked for again. Right after a call, a
 * result may not be there yet.
 */
using System.Text.Json;
using Avalonia.Headless.XUnit;
using StandardComponentEditor.Application.Domain.Variable;
using static StandardComponentEditor.Tests.Harness;

namespace StandardComponentEditor.Tests;

/// <summary>
/// One test for each thing the host and the editor do, through the plug-in as the host joins it.
/// </summary>
public class PluginTests
{
    [AvaloniaFact]
    public async Task Adds_a_component_from_the_ioconfig_and_writes_its_file()
    {
        var harness = await Open();

        // The component file is written after Open returns, so the test waits for it before
        // parsing. GetInt32 expects ChannelId as a JSON number in every array element.
        await Until(() => File.Exists(harness.ComponentFile));
        var ids = JsonDocument.Parse(File.ReadAllText(harness.ComponentFile)).RootElement
            .EnumerateArray().Select(e => e.GetProperty("ChannelId").GetInt32());
        // Sub-channels before their parent, eight bits before the mask, and the @I/@O pair.
        Assert.Equal([1, 2, 31, 32, 3, 4, 4, 4, 4, 4, 4, 4, 4, 4, 5, 5, 6, 7, 8], ids);
    }

    [AvaloniaFact]
    public async Task Shows_groups_children_limits_defaults_and_errors()
    {
        var harness = await Open();

        // The module becomes the single top-level group, and its channels are its children.
        // Speed's minimum, maximum and default are compared in one tuple.
        var group = Assert.Single(harness.Presenter.ViewModel.Parameters);
        Assert.Equal("Demo module", group.Name);
        Assert.Equal(["Speed", "Direction", "Analog", "Status", "Counter", "Counter", "Temperature", "Watchdog"],
            group.Parameters.Select(p => p.Name));
        Assert.Equal(["Gain", "Offset"], harness.Node("Analog").Parameters.Select(p => p.Name));
        Assert.Equal(8, harness.Node("Status").Parameters.Count);
        var speed = harness.Node("Speed");
        Assert.Equal(("0", "100", "10"), (speed.MinValue, speed.MaxValue, speed.DefaultValue));

        // 150 is above Speed's maximum of 100, so an error is expected in the Value column.
        await harness.EditValue("Speed", "150");
        await harness.ShowUntil(() => harness.Node("Speed")["Value"] is not null);
    }

    [AvaloniaFact]
    public async Task Edits_a_value_and_marks_the_title_once()
    {
        var harness = await Open();

        // The comma in "1,5" is read as a decimal separator and shown normalised as "1.5".
        await harness.EditValue("Gain", "1,5");
        await Until(() => harness.Node("Gain").Value == "1.5");
        await harness.EditValue("Speed", "150");
        await Until(() => harness.Node("Speed")["Value"] is not null);

        // Gain keeps no error, and after two edits the title carries a single mark.
        Assert.Null(harness.Node("Gain")["Value"]);
        Assert.Equal("Demo*", harness.Presenter.Title);
    }

    [AvaloniaFact]
    public async Task Edits_a_default_value()
    {
        var harness = await Open();
        var node = harness.Node("Gain");

        // "2,5" becomes "2.5" just as for values. "abc" is kept as typed, with an error only in
        // the DefaultValue column, while Value stays free of errors.
        node.DefaultValue = "2,5";
        await harness.Presenter.DefaultValueLostFocusCommand.ExecuteAsync(node);
        await Until(() => node.DefaultValue == "2.5");
        node.DefaultValue = "abc";
        await harness.Presenter.DefaultValueLostFocusCommand.ExecuteAsync(node);
        await Until(() => node["DefaultValue"] is not null);

        Assert.Equal("abc", node.DefaultValue);
        Assert.Null(node["Value"]);
    }

    [AvaloniaFact]
    public async Task Suggests_all_variable_names_and_the_predefined_one()
    {
        var harness = await Open();
        await harness.Plugin.AddNewVariableService.AddNewVariable(Guid.NewGuid(), "Speed", "Main", "INT");
        var temperature = harness.Node("Temperature");

        // Only Speed was added as a variable. "Main.Temperature" therefore comes from
        // Temperature's predefined name, and it is listed after the variable's name.
        await harness.Presenter.PopulatingCommand.ExecuteAsync(temperature.UniqueGuid);

        Assert.Equal(["Main.Speed", "Main.Temperature"], temperature.AvailableVariableNames);
    }

    [AvaloniaFact]
    public async Task Adds_a_variable_that_binds_parameters_of_its_name()
    {
        var harness = await Open();
        // Main.Level does not exist yet, so Counter first shows an error.
        await harness.EditValue("Counter", "Main.Level");
        await Until(() => harness.Node("Counter")["Value"] is not null);

        await harness.Plugin.AddNewVariableService.AddNewVariable(Guid.NewGuid(), "Level", "Main", "DINT");

        // Adding the variable later makes the error disappear, without a new edit.
        await harness.ShowUntil(() => harness.Node("Counter")["Value"] is null);
        // A name that differs only in case, "level" in "MAIN", is expected to be refused as a
        // duplicate.
        await Assert.ThrowsAsync<InvalidOperationException>(() =>
            harness.Plugin.AddNewVariableService.AddNewVariable(Guid.NewGuid(), "level", "MAIN", "DINT"));
    }

    [AvaloniaFact]
    public async Task Removes_a_variable_and_its_parameter_reports_it_missing()
    {
        var harness = await Open();
        var id = Guid.NewGuid();
        await harness.Plugin.AddNewVariableService.AddNewVariable(id, "Speed", "Main", "INT");
        await harness.EditValue("Speed", "Main.Speed");
        // Show waits for freshly asked rows, so the binding has been shown before the variable is
        // removed.
        await harness.Show();

        await harness.Plugin.RemoveVariableService.RemoveBy(id);

        await harness.ShowUntil(() => harness.Node("Speed")["Value"] == "The variable was not found.");
    }

    [AvaloniaFact]
    public async Task A_variable_change_inserts_replaces_and_removes()
    {
        var harness = await Open();
        var id = Guid.NewGuid();
        // One id throughout. The flag true with INT inserts the variable. True again with REAL
        // replaces its type, which makes Speed's binding a mismatch that names REAL. False removes
        // it, giving the not-found error.
        await harness.Dispatcher.Send(new VariableChanged(id, "Speed", "INT", true, "Main"));
        await harness.EditValue("Speed", "Main.Speed");
        await harness.Show();
        Assert.Equal("Main.Speed", harness.Node("Speed").Value);

        await harness.Dispatcher.Send(new VariableChanged(id, "Speed", "REAL", true, "Main"));
        await harness.ShowUntil(() => harness.Node("Speed")["Value"]?.Contains("REAL") == true);

        await harness.Dispatcher.Send(new VariableChanged(id, "Speed", "REAL", false, "Main"));
        await harness.ShowUntil(() => harness.Node("Speed")["Value"] == "The variable was not found.");
    }

    [AvaloniaFact]
    public async Task Saves_the_parameters_to_the_component_file()
    {
        var harness = await Open();
        await harness.EditValue("Speed", "42");
        // Show waits for fresh rows before Save is called.
        await harness.Show();

        await harness.Plugin.SaveParametersService.Save(harness.ComponentId);

        // Values are written as JSON strings, which is why the search includes the quotes around
        // 42.
        await Until(() => File.ReadAllText(harness.ComponentFile).Contains("\"42\""));
    }

    [AvaloniaFact]
    public async Task Rolls_back_unsaved_changes_from_the_file()
    {
        var harness = await Open();
        await harness.EditValue("Speed", "42");
        await harness.Show();
        await harness.Plugin.SaveParametersService.Save(harness.ComponentId);
        await Until(() => File.ReadAllText(harness.ComponentFile).Contains("\"42\""));
        // 43 on Speed and 1 on Busy stay unsaved, so rolling back from the file should restore the
        // saved 42. It should also restore Busy's empty value, which was never saved.
        await harness.EditValue("Speed", "43");
        await harness.EditValue("Busy", "1");
        await harness.Show();

        await harness.Plugin.RollbackParameterChangesService.RollbackParametersBy(harness.ComponentId);

        await harness.ShowUntil(() => (harness.Node("Speed").Value, harness.Node("Busy").Value) == ("42", ""));
    }

    [AvaloniaFact]
    public async Task Initializes_values_from_a_component_files_content()
    {
        var harness = await Open();
        await Until(() => File.Exists(harness.ComponentFile));
        // The replacement matches the exact indented text, with "\n" line breaks, of every entry
        // with default 10, Channel type 1 and an empty value, Speed's among them. If the file is
        // written differently, nothing is replaced and ShowUntil fails.
        var content = File.ReadAllText(harness.ComponentFile)
            .Replace("\"DefaultValue\": \"10\",\n    \"ChannelType\": 1,\n    \"Value\": \"\"", "\"DefaultValue\": \"7\",\n    \"ChannelType\": 1,\n    \"Value\": \"42\"");

        await harness.Plugin.InitializeComponentFromFileService.InitializeFrom(content, "other.json", harness.ComponentId);

        await harness.ShowUntil(() => (harness.Node("Speed").Value, harness.Node("Speed").DefaultValue) == ("42", "7"));
    }

    [AvaloniaFact]
    public async Task Builds_the_component_with_nested_parameters()
    {
        var harness = await Open();

        // Build sends BuildComponent with the harness as the result channel, and returns the last
        // result it receives.
        var component = (await harness.Build()).BuildedComponent!;

        Assert.Equal("Demo", component.Name);
        // Only top-level parameters are listed, with 3 and 4 last. 31 and 32 appear only as
        // children of 3. The bit mask's eight bits appear as children of the mask.
        Assert.Equal([1, 2, 5, 5, 6, 7, 8, 3, 4], component.Properties.Select(p => p.Id));
        Assert.Equal([31, 32], component.Properties.Single(p => p.Id == 3).Children.Select(c => c.Id));
        Assert.Equal(8, component.Properties.Single(p => p.IsBitMask).Children.Count);
        Assert.True(component.Properties.Single(p => p.Id == 2).IsSwitchableAsInput);
    }

    [AvaloniaFact]
    public async Task Resets_every_repository()
    {
        var harness = await Open();
        await harness.Plugin.AddNewVariableService.AddNewVariable(Guid.NewGuid(), "Speed", "Main", "INT");

        await harness.Plugin.ResetAllService.ResetAll();
        // After the reset the component is gone. Building it should reach the error agent and
        // produce no build result. Adding Speed again is accepted, because the variables were
        // cleared too.
        await harness.Dispatcher.Send(new Application.Messages.BuildComponent(harness, harness.ComponentId));
        await Until(() => harness.Errors.Count > 0);

        Assert.Empty(harness.Builds);
        await harness.Plugin.AddNewVariableService.AddNewVariable(Guid.NewGuid(), "Speed", "Main", "INT");
        await Assert.ThrowsAsync<InvalidOperationException>(() => harness.Plugin.OpenEditor(harness.ComponentId));
        await Assert.ThrowsAsync<InvalidOperationException>(() => harness.Plugin.SaveParametersService.Save(harness.ComponentId));
    }
}
