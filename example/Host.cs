/*
 * Runs the plug-in without its real host. The same object serves as the error agent that the
 * dispatcher and plug-in report to, and as the channel that built components come back on.
 * Commands are read on a background task and mapped to plug-in calls. An "open" command also
 * remembers its document, and later commands that work on one component act on that document. UI
 * changes and shutdown are marshalled to Avalonia's UI thread.
 */
using AgentModel.Contract;
using Avalonia.Controls;
using Avalonia.Threading;
using EditorModule.Messages;
using EditorModule.Messages.CommandResults;
using EditorModule.MessageSystem;
using StandardComponentEditor.Application;
using StandardComponentEditor.Application.Domain.Variable;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Infrastructure;

namespace StandardComponentEditor.Example;

/// <summary>
/// Plays the host: makes the dispatcher and the error agent, creates the plug-in, and takes the
/// host's commands on standard input, one a line, printing each result or error on a line of its own.
/// </summary>
internal sealed class Host : IAgent<Exception>, IMessageChannel<BuildComponentResult>
{
    private readonly TabControl _tabs;
    private readonly Action _shutdown;
    private readonly SequentiallyMessageDispatcher _dispatcher;
    private readonly StandardComponentEditorPlugin _plugin;
    /// <summary>
    /// Set by the most recent "open". It stays null until then, and the component commands throw
    /// while it is null.
    /// </summary>
    private TabDocument? _document;

    public Host(TabControl tabs, Action shutdown)
    {
        _tabs = tabs;
        _shutdown = shutdown;
        _dispatcher = new SequentiallyMessageDispatcher(this);
        _plugin = new StandardComponentEditorPlugin(_dispatcher, this);
    }

    /// <summary>
    /// Runs the loop off the UI thread, so that blocking on Console.ReadLine does not freeze the
    /// window.
    /// </summary>
    public void Start() => Task.Run(ReadCommands);

    /// <summary>
    /// The error agent: an exception from the plug-in is printed, never fatal.
    /// </summary>
    public Task Send(Exception message)
    {
        Console.WriteLine($"error: {message.Message}");
        return Task.CompletedTask;
    }

    /// <summary>
    /// The channel that a built component comes back on.
    /// </summary>
    public Task Send(BuildComponentResult message)
    {
        // A build result that arrives without a component would throw here.
        var component = message.BuildedComponent!;
        Console.WriteLine($"built {component.Name} {component.UniqueId}");
        foreach (var parameter in component.Properties)
        {
            Print(parameter, "  ");
        }

        return Task.CompletedTask;
    }

    private static void Print(Parameter parameter, string indent)
    {
        // A null IsSwitchableAsInput prints as "-".
        Console.WriteLine($"{indent}id={parameter.Id} value={parameter.Value} default={parameter.DefaultValue} " +
                          $"bitmask={parameter.IsBitMask} switchableAsInput={parameter.IsSwitchableAsInput?.ToString() ?? "-"}");
        // Each level of children is indented two more spaces.
        foreach (var child in parameter.Children)
        {
            Print(child, indent + "  ");
        }
    }

    private async Task ReadCommands()
    {
        // ReadLine returns null at end of input, which ends the loop without shutting the window
        // down.
        while (Console.ReadLine() is { } line)
        {
            // Removing empty entries lets repeated spaces still match the patterns below.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words is ["quit"])
            {
                // Shutdown is posted to the UI thread, where the desktop lifetime runs.
                Dispatcher.UIThread.Post(_shutdown);
                return;
            }

            try
            {
                // Any exception, including a bad Guid or bool in a command, is printed, and the
                // loop goes on to the next line.
                Console.WriteLine(await Execute(words));
            }
            catch (Exception exception)
            {
                Console.WriteLine($"error: {exception.Message}");
            }
        }
    }

    private async Task<string> Execute(string[] words)
    {
        switch (words)
        {
            // The component is added and its editor opened before the tab is added on the UI
            // thread. A failure in AddComponent therefore leaves the tabs unchanged.
            case ["open", var folder, var name]:
                var componentId = await _plugin.AddComponent(folder, name);
                var document = await _plugin.OpenEditor(componentId);
                await Dispatcher.UIThread.InvokeAsync(() =>
                {
                    _tabs.Items.Add(document);
                    _tabs.SelectedItem = document;
                });
                _document = document;
                return componentId.ToString();
            case ["var", "add", var name, var program, var type]:
                var variableId = Guid.NewGuid();
                await _plugin.AddNewVariableService.AddNewVariable(variableId, name, program, type);
                return variableId.ToString();
            case ["var", "remove", var id]:
                await _plugin.RemoveVariableService.RemoveBy(Guid.Parse(id));
                return "removed";
            case ["var", "change", var id, var name, var program, var type, var isValid]:
                // bool.Parse accepts "true" or "false" in any case, and any other text throws
                // FormatException.
                await _dispatcher.Send(new VariableChanged(Guid.Parse(id), name, type, bool.Parse(isValid), program));
                return "changed";
            case ["reset"]:
                await _plugin.ResetAllService.ResetAll();
                return "reset";
        }

        // The commands above work without an open component. An empty line matches none of them,
        // so with no component open it reports "No component is open", and otherwise "Unknown
        // command: ".
        var open = _document ?? throw new InvalidOperationException("No component is open: use open <folder> <name>.");
        switch (words)
        {
            case ["load", var file]:
                // Both the file's text and its path are passed. The path is only read here.
                await _plugin.InitializeComponentFromFileService.InitializeFrom(await File.ReadAllTextAsync(file), file, open.UniqueId);
                return "loaded";
            case ["show"]:
                // The open document is the editor presenter that OpenEditor returned, so it can
                // serve as the agent that receives the parameters.
                await _dispatcher.Send(new ShowParametersInEditor(open.UniqueId, (IAgent)open));
                return "shown";
            case ["save"]:
                await _plugin.SaveParametersService.Save(open.UniqueId);
                return "saved";
            case ["rollback"]:
                await _plugin.RollbackParameterChangesService.RollbackParametersBy(open.UniqueId);
                return "rolled back";
            case ["build"]:
                // The result comes back later through Send(BuildComponentResult), so "building" is
                // usually printed before "built …".
                await _dispatcher.Send(new BuildComponent(this, open.UniqueId));
                return "building";
            default:
                throw new InvalidOperationException($"Unknown command: {string.Join(' ', words)}");
        }
    }
}
