using AgentModel.Contract;
using Avalonia;
using Avalonia.Headless;
using EditorModule.Messages.CommandResults;
using EditorModule.MessageSystem;
using StandardComponentEditor.Infrastructure;
using StandardComponentEditor.Infrastructure.Adapters;
using StandardComponentEditor.Infrastructure.Adapters.ViewModels;
using StandardComponentEditor.Tests;

[assembly: AvaloniaTestApplication(typeof(Harness))]

namespace StandardComponentEditor.Tests;

/// <summary>
/// The host's part for the tests: its dispatcher, error agent and build channel, the plug-in they
/// create, and a project folder in a temporary directory with the example's ioconfig.json.
/// </summary>
internal sealed class Harness : IAgent<Exception>, IMessageChannel<BuildComponentResult>
{
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<Avalonia.Application>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

    public Harness()
    {
        Folder = Directory.CreateTempSubdirectory("component-editor-").FullName;
        File.WriteAllText(Path.Combine(Folder, "ioconfig.json"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ioconfig.json")));
        Dispatcher = new SequentiallyMessageDispatcher(this);
        Plugin = new StandardComponentEditorPlugin(Dispatcher, this);
    }

    public List<Exception> Errors { get; } = [];

    public List<BuildComponentResult> Builds { get; } = [];

    public string Folder { get; }

    public string ComponentFile => Path.Combine(Folder, "Demo.json");

    public SequentiallyMessageDispatcher Dispatcher { get; }

    public StandardComponentEditorPlugin Plugin { get; }

    public Guid ComponentId { get; private set; }

    public EditorPresenter Presenter { get; private set; } = null!;

    /// <summary>
    /// Adds the component "Demo" and opens its tab, as the host does; waits for its rows.
    /// </summary>
    public static async Task<Harness> Open()
    {
        var harness = new Harness();
        harness.ComponentId = await harness.Plugin.AddComponent(harness.Folder, "Demo");
        harness.Presenter = (EditorPresenter)await harness.Plugin.OpenEditor(harness.ComponentId);
        await Until(() => harness.Presenter.ViewModel.Parameters.Count > 0);

        return harness;
    }

    public Task Send(Exception message)
    {
        lock (Errors)
        {
            Errors.Add(message);
        }

        return Task.CompletedTask;
    }

    public Task Send(BuildComponentResult message)
    {
        lock (Builds)
        {
            Builds.Add(message);
        }

        return Task.CompletedTask;
    }

    public TreeNodeViewModel Node(string name) => Nodes(Presenter.ViewModel.Parameters).First(n => n.Name == name);

    public static IEnumerable<TreeNodeViewModel> Nodes(IEnumerable<TreeNodeViewModel> nodes) =>
        nodes.SelectMany(n => Nodes(n.Parameters).Prepend(n));

    /// <summary>
    /// Edits a Value cell as the view does: the text, then the lost-focus command.
    /// </summary>
    public async Task EditValue(string name, string value)
    {
        var node = Node(name);
        node.Value = value;
        await Presenter.ValueLostFocusCommand.ExecuteAsync(node);
    }

    /// <summary>
    /// Asks for the parameters again and waits until the new rows are shown.
    /// </summary>
    public async Task Show()
    {
        var shown = Presenter.ViewModel.Parameters[0];
        await Dispatcher.Send(new Application.ShowParametersInEditor(ComponentId, Presenter));
        await Until(() => Presenter.ViewModel.Parameters.Count > 0 && Presenter.ViewModel.Parameters[0] != shown);
    }

    /// <summary>
    /// Shows the parameters again until the condition holds: for work that goes through several
    /// agents before it reaches the repository, and for errors, which come after the rows.
    /// </summary>
    public async Task ShowUntil(Func<bool> condition)
    {
        for (var i = 0; i < 20; i++)
        {
            await Show();
            for (var wait = 0; wait < 10 && !condition(); wait++)
            {
                await Task.Delay(25);
            }

            if (condition())
            {
                return;
            }
        }

        Assert.True(condition());
    }

    public async Task<BuildComponentResult> Build()
    {
        await Dispatcher.Send(new Application.Messages.BuildComponent(this, ComponentId));
        await Until(() => Builds.Count > 0);

        return Builds[^1];
    }

    public static async Task Until(Func<bool> condition)
    {
        for (var i = 0; i < 200 && !condition(); i++)
        {
            await Task.Delay(25);
        }

        Assert.True(condition());
    }
}
