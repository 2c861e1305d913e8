/*
 * Starts an Avalonia desktop application whose window holds a single TabControl. Each tab's header
 * is bound to the document's Title, and each tab's content is a new EditorView. Once the framework
 * is initialized, App creates the window and starts the Host, which reads commands on standard
 * input and adds tabs to that control. The Host also shuts the lifetime down on "quit".
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Themes.Fluent;
using StandardComponentEditor.Example;
using StandardComponentEditor.Infrastructure.Details.Views;

// Blocks until the desktop lifetime shuts down.
AppBuilder.Configure<App>().UsePlatformDetect().WithInterFont().StartWithClassicDesktopLifetime(args);

namespace StandardComponentEditor.Example
{
    /// <summary>
    /// The host's window: one tab per opened component, headed by the document's title and showing
    /// the plug-in's EditorView bound to the document. Commands come on standard input.
    /// </summary>
    internal sealed class App : Avalonia.Application
    {
        public override void Initialize()
        {
            Styles.Add(new FluentTheme());
            // TreeDataGrid's Fluent styles are loaded as well, with the example's own resources as
            // the base URI.
            Styles.Add(new StyleInclude(new Uri("avares://StandardComponentEditor.Example/"))
            {
                Source = new Uri("avares://Avalonia.Controls.TreeDataGrid/Themes/Fluent.axaml")
            });
        }

        public override void OnFrameworkInitializationCompleted()
        {
            var desktop = (IClassicDesktopStyleApplicationLifetime)ApplicationLifetime!;
            // Templates are used because the tab items are the plug-in's documents, not controls.
            // The TabControl gives each tab's header and content the document as DataContext,
            // which the Title binding and EditorView rely on.
            var tabs = new TabControl
            {
                ItemTemplate = new FuncDataTemplate<object>((_, _) =>
                    new TextBlock { [!TextBlock.TextProperty] = new Binding("Title") }),
                ContentTemplate = new FuncDataTemplate<object>((_, _) => new EditorView())
            };
            desktop.MainWindow = new Window
            {
                Title = "Standard component editor example",
                Width = 1280,
                Height = 720,
                Content = tabs
            };
            // The Host is started only after the window is set, so the first "open" has a tab
            // control on screen to add to.
            new Host(tabs, () => desktop.Shutdown()).Start();
            base.OnFrameworkInitializationCompleted();
        }
    }
}
