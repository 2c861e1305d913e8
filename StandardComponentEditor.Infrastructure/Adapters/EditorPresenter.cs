/*
 * Shows a component's parameters as a tree in an Avalonia hierarchical grid and sends the user's
 * edits back out as messages. Messages sent to the presenter go to an agent that runs its handlers
 * on the synchronization context captured at construction. That agent rebuilds the tree on
 * ShowParameters and updates single nodes for errors, values and default values. The lost-focus
 * commands send update messages through the sequential dispatcher, whose handlers registered here
 * pass them to the update services. The title then gains or loses a trailing star, depending on
 * whether the view model's hash still equals the one taken when the tree was last built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Controls.Models.TreeDataGrid;
using Avalonia.Media;
using AgentModel;
using AgentModel.Contract;
using AgentModel.Implementations;
using CommunityToolkit.Mvvm.Input;
using EditorModule.MessageSystem;
using StandardComponentEditor.Application;
using StandardComponentEditor.Application.BoundaryObjects;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Infrastructure.Adapters.ViewModels;
using StandardComponentEditor.Infrastructure.Properties;
using UniformResourceName;

namespace StandardComponentEditor.Infrastructure.Adapters;

/// <summary>
/// Tab document that is also an agent; its IAgent members all forward to the inner agent held in
/// _self.
/// </summary>
internal sealed class EditorPresenter : TabDocument, IAgent
{
    /// <summary>
    /// Appended to Title while IsModified is true and removed once it turns false again.
    /// </summary>
    private const char EditStar = '*';

    /// <summary>
    /// Keys of the data templates the grid's template columns use for read and edit cells; they
    /// must match template resources available to the grid.
    /// </summary>
    private const string VariableCellReadTemplateResourceKey = "VariableTextForRead";
    private const string ChannelReadCellTemplateResourceKey = "ChannelTextForRead";
    private const string VariableCellEditTemplateResourceKey = "VariableForEdit";
    private const string ChannelCellEditTemplateResourceKey = "ChannelComboBoxForEdit";
    private const string DefaultValueCellEditTemplateResourceKey = "DefaultValueTextBoxForEdit";
    private const string DefaultValueCellReadTemplateResourceKey = "DefaultValueTextForRead";

    private readonly IShowVariableNamesService _showVariableNamesService;
    private readonly IUpdateParameterValueService _updateParameterBindingService;
    private readonly IUpdateParameterDefaultValueService _updateParameterDefaultValueService;
    private readonly ISequentiallyMessageDispatcher _messageDispatcher;
    /// <summary>
    /// Inner agent that processes incoming messages; it is also passed in every update message the
    /// lost-focus commands send.
    /// </summary>
    private readonly IAgent _self;
    private EditorViewModel _viewModel;
    /// <summary>
    /// Hash of the view model taken at the end of HandleShowParameters; IsModified compares the
    /// current hash against it.
    /// </summary>
    private int _initModification;

    public EditorViewModel ViewModel
    {
        get => _viewModel;
        private set => SetProperty(ref _viewModel, value);
    }

    public IAsyncRelayCommand<Guid> PopulatingCommand { get; }

    public IAsyncRelayCommand<TreeNodeViewModel> ValueLostFocusCommand { get; }

    public IAsyncRelayCommand<TreeNodeViewModel> DefaultValueLostFocusCommand { get; }

    public EditorPresenter(
        Guid uniqueId,
        IShowVariableNamesService showVariableNamesService,
        IAgent<Exception> errorHandler,
        IUpdateParameterValueService updateParameterBindingService,
        ISequentiallyMessageDispatcher messageDispatcher,
        IUpdateParameterDefaultValueService updateParameterDefaultValueService)
        : base(uniqueId)
    {
        _showVariableNamesService = showVariableNamesService;
        _updateParameterBindingService = updateParameterBindingService;
        _messageDispatcher = messageDispatcher;
        _updateParameterDefaultValueService = updateParameterDefaultValueService;
        // Starts with an empty tree and grid source so ViewModel is never null before the first
        // ShowParameters arrives.
        _viewModel = new EditorViewModel([], CreateTreeDataGridSource([]));
        // Handlers change view-model nodes, so they run on the synchronization context current at
        // construction; FromCurrentSynchronizationContext throws if no context is set, so the
        // constructor must run on such a thread. Handler exceptions are passed to
        // errorHandler.Send.
        _self = Agent.Start(
            Agent.NameFromType(this),
            HandleAgentMessage,
            errorHandler.Send,
            TaskScheduler: TaskScheduler.FromCurrentSynchronizationContext());

        PopulatingCommand = new AsyncRelayCommand<Guid>(OnPopulating);
        ValueLostFocusCommand = new AsyncRelayCommand<TreeNodeViewModel>(OnValueEditEnded);
        DefaultValueLostFocusCommand = new AsyncRelayCommand<TreeNodeViewModel>(OnDefaultValueEditEnded);

        // The dispatcher delivers the two update messages sent by the lost-focus commands to these
        // handlers, which hand them to the update services.
        messageDispatcher.RegisterHandler<UpdateValueByParameterUId>(Handle);
        messageDispatcher.RegisterHandler<UpdateDefaultValueByParameterUId>(Handle);
    }

    private Task Handle(UpdateDefaultValueByParameterUId m)
    {
        return _updateParameterDefaultValueService.Handle(m);
    }

    private Task Handle(UpdateValueByParameterUId m)
    {
        return _updateParameterBindingService.Handle(m);
    }

    public override Urn DocumentUrn { get; } = Urn.FromNss(Constants.PluginName);

    /// <summary>
    /// Sets only a new id; services, agent, commands and view model stay unset, so members that use
    /// them cannot run on this instance.
    /// </summary>
    internal EditorPresenter() : base(Guid.NewGuid()) { }

    private async Task OnPopulating(Guid parameterGuid)
    {
        // A null result becomes an empty list, which clears the variable names on every node.
        var variableNames = await _showVariableNamesService.Show(parameterGuid) ?? [];
        // The guid is passed only to the service; the returned names are copied into every node of
        // the whole tree, not just the node with that guid.
        Populate(_viewModel.Parameters, variableNames.ToArray());
    }

    private async Task OnValueEditEnded(TreeNodeViewModel? parameter)
    {
        if (parameter is null)
        {
            return;
        }

        // The edited value is sent before the title is refreshed, so the star reflects the node's
        // state after the dispatcher call completes.
        await _messageDispatcher.Send(
            new UpdateValueByParameterUId(parameter.UniqueGuid, parameter.Value, _self));

        UpdateTitle();
    }

    private async Task OnDefaultValueEditEnded(TreeNodeViewModel parameter)
    {
        if (parameter is null)
        {
            return;
        }

        await _messageDispatcher.Send(
            new UpdateDefaultValueByParameterUId(
                parameter.UniqueGuid,
                parameter.DefaultValue,
                _self));

        UpdateTitle();
    }

    public override bool IsModified()
    {
        // True whenever the view model's current hash differs from the one recorded after the last
        // rebuild.
        return _initModification != _viewModel.GetHashCode();
    }

    /// <summary>
    /// Unknown message types throw UnhandledMessageException with the agent's name.
    /// </summary>
    private Task HandleAgentMessage(object msg) =>
        msg switch
        {
            ShowParameters m => HandleShowParameters(m),
            UpdateParameterErrors m => HandleUpdateParameterErrors(m),
            UpdateParameterValue m => HandleUpdateParameterValue(m),
            UpdateParameterDefaultValue m => HandleUpdateParameterDefaultValue(m),
            _ => throw new UnhandledMessageException(_self.Name, msg)
        };

    private Task HandleUpdateParameterErrors(UpdateParameterErrors c)
    {
        // Value and default-value errors are attached under separate property names, so a single
        // error entry can mark both cells.
        return HandleErrors(c.ParameterUniqueId, c.ParameterErrors, (node, error) =>
        {
            if (error.ValueErrorMessage is not null)
            {
                node.SetError(nameof(node.Value), error.ValueErrorMessage);
            }

            if (error.DefaultValueErrorMessage is not null)
            {
                node.SetError(nameof(node.DefaultValue), error.DefaultValueErrorMessage);
            }
        });
    }

    private Task HandleErrors<TError>(
        Guid parameterUniqueId,
        IEnumerable<TError> errors,
        Action<TreeNodeViewModel, TError> setErrorAction)
        where TError : notnull
    {
        // Errors are cleared before the new ones are applied, so an empty error list clears every
        // error on the node; if no node has the id, nothing changes.
        var n = FindNode(parameterUniqueId);

        if (n != null)
        {
            n.ClearErrors();

            foreach (var error in errors)
            {
                setErrorAction(n, error);
            }
        }

        return Task.CompletedTask;
    }

    private Task HandleUpdateParameterValue(UpdateParameterValue c)
    {
        var node = FindNode(c.ParameterUniqueId);

        if (node is not null)
        {
            // Unlike the default-value handler, this one does not refresh the title.
            node.Value = c.Value;
        }

        return Task.CompletedTask;
    }

    private Task HandleUpdateParameterDefaultValue(UpdateParameterDefaultValue c)
    {
        var node = FindNode(c.ParameterUniqueId);

        if (node is not null)
        {
            node.DefaultValue = c.DefaultValue;
        }

        // The title is refreshed even when no node matched the id.
        UpdateTitle();

        return Task.CompletedTask;
    }

    private Task HandleShowParameters(ShowParameters c)
    {
        // Each group keeps only parameters that are not listed in any parameter's Children; its
        // description comes from the first parameter in the group. Example: A (group "G", children
        // [B]), B (group "G") and C (empty group) give a group node "G" holding A, with B under A,
        // and C at the root. If every member of a named group is a child, the group node is still
        // created, with no children.
        var groupedParameters = c.Parameters
            .GroupBy(p => p.GroupName)
            .Select(g => (
                groupName: g.Key,
                groupDescription: g.First().GroupDescription,
                rootChildGroupedParameters: g
                    .Where(p => !c.Parameters.Any(parameter => parameter.Children.Contains(p.UniqueId)))
                    .ToArray()))
            .ToArray();

        // Ungrouped parameters (null or empty group name) go straight to the root, and grouped
        // ones are wrapped in one group node each. In both, a parameter listed as another
        // parameter's child appears only under that parent.
        var items = groupedParameters.SelectMany(pair => string.IsNullOrEmpty(pair.groupName)
            ? pair.rootChildGroupedParameters
                .Select(p => CreateParameterNode(p, c.Parameters))
            : [CreateGroupNode(pair.groupName, pair.groupDescription, pair.rootChildGroupedParameters, c.Parameters)])
            .ToList();

        // The same Parameters collection is emptied and refilled, then assigned again as the grid
        // source's Items.
        ViewModel.Parameters.Clear();

        foreach (var item in items)
        {
            ViewModel.Parameters.Add(item);
        }

        ViewModel.TreeDataGridSource.Items = ViewModel.Parameters;
        // Taken after the rebuild, so a freshly shown tree counts as unmodified; the title is not
        // refreshed here.
        _initModification = _viewModel.GetHashCode();

        return Task.CompletedTask;
    }

    private void UpdateTitle()
    {
        // Title[..^1] removes only the last character, and only when that character is the star,
        // so repeated calls never stack or strip more than one star.
        var endsWithEdit = Title.EndsWith(EditStar);

        if (IsModified())
        {
            if (!endsWithEdit)
            {
                Title += EditStar;
            }
        }
        else if (endsWithEdit)
        {
            Title = Title[..^1];
        }
    }

    private TreeNodeViewModel? FindNode(Guid nodeUniqueId)
    {
        // Iterative depth-first search starting from the root nodes that returns the first match.
        // Group nodes carry Guid.Empty, so searching for Guid.Empty can return a group. A
        // parameter listed as a child of two parents is built twice with the same id, and only one
        // of those nodes is found.
        var stack = new Stack<TreeNodeViewModel>(_viewModel.Parameters);

        while (stack.Count > 0)
        {
            var node = stack.Pop();

            if (node.UniqueGuid == nodeUniqueId)
            {
                return node;
            }

            foreach (var child in node.Parameters)
            {
                stack.Push(child);
            }
        }

        return null;
    }

    private static TreeNodeViewModel CreateGroupNode(
        string? groupName,
        string? groupDescription,
        IReadOnlyCollection<ShowParameterData> groupedParameters,
        IReadOnlyCollection<ShowParameterData> parameters)
    {
        // Group nodes use Guid.Empty, empty strings and no channels, and are marked neither
        // editable nor value-editable.
        return new TreeNodeViewModel
        {
            UniqueGuid = Guid.Empty,
            Name = groupName,
            Description = groupDescription,
            MinValue = string.Empty,
            MaxValue = string.Empty,
            IsEditable = false,
            Mode = string.Empty,
            DataType = string.Empty,
            Value = string.Empty,
            DefaultValue = string.Empty,
            IsGroup = true,
            AvailableChannels = [],
            AvailableVariableNames = [],
            Parameters =
            [
                ..from p in groupedParameters
                select CreateParameterNode(p, parameters)
            ],
            CanValueBeEdited = false
        };
    }

    private static TreeNodeViewModel CreateParameterNode(
        ShowParameterData p,
        IReadOnlyCollection<ShowParameterData> parameters)
    {
        // Children are built recursively by scanning the whole parameter list, so their order
        // follows that list, not the order of p.Children. A value can be edited only when both
        // IsValueEditable and IsEditable are true.
        return new TreeNodeViewModel
        {
            UniqueGuid = p.UniqueId,
            Name = p.Name,
            Description = p.Description,
            MinValue = p.MinValue,
            MaxValue = p.MaxValue,
            IsEditable = p.IsEditable,
            Mode = p.Channel,
            DataType = p.ParameterType,
            Value = p.Value,
            DefaultValue = p.DefaultValue,
            IsGroup = false,
            AvailableChannels = new ObservableCollection<string>(p.AvailableChannels),
            AvailableVariableNames = [],
            Parameters =
            [
                ..from s in parameters
                where p.Children.Contains(s.UniqueId)
                select CreateParameterNode(s, parameters)
            ],
            CanValueBeEdited = p.IsValueEditable && p.IsEditable
        };
    }

    /// <summary>
    /// Messages sent to the presenter are queued on the inner agent and handled by
    /// HandleAgentMessage.
    /// </summary>
    public Task Send(object message) => _self.Send(message);

    public StopWaiting Stop() => _self.Stop();

    public string Name => _self.Name;

    private static HierarchicalTreeDataGridSource<TreeNodeViewModel> CreateTreeDataGridSource(
        IEnumerable<TreeNodeViewModel> parameters)
    {
        // The first column expands rows through each node's Parameters; the value column starts
        // editing on a single tap.
        var source = new HierarchicalTreeDataGridSource<TreeNodeViewModel>(parameters);

        source.Columns.Add(new HierarchicalExpanderColumn<TreeNodeViewModel>(
            new TextColumn<TreeNodeViewModel, string>(Resources.NameStandardEditorHeader, x => x.Name,
                options: new TextColumnOptions<TreeNodeViewModel>
                {
                    TextTrimming = TextTrimming.LeadingCharacterEllipsis,
                }), x => x.Parameters)
        );
        source.Columns.Add(new TemplateColumn<TreeNodeViewModel>(
            Resources.ValueStandartEditorHeader,
            VariableCellReadTemplateResourceKey,
            VariableCellEditTemplateResourceKey,
            GridLength.Parse("*"),
            new TemplateColumnOptions<TreeNodeViewModel>
            {
                BeginEditGestures = BeginEditGestures.Tap,
            }));
        source.Columns.Add(new TemplateColumn<TreeNodeViewModel>(
            Resources.ChannelStandartEditorHeader,
            ChannelReadCellTemplateResourceKey,
            ChannelCellEditTemplateResourceKey, GridLength.Parse("*")));
        source.Columns.Add(new TextColumn<TreeNodeViewModel, string>(
            Resources.DataTypeStandartEditorHeader,
            x => x.DataType, GridLength.Parse("*")));
        // No width is given here, unlike the other columns, which all use star sizing.
        source.Columns.Add(new TemplateColumn<TreeNodeViewModel>(
            Resources.DefaultValueStandartEditorHeader, DefaultValueCellReadTemplateResourceKey,
            DefaultValueCellEditTemplateResourceKey));
        source.Columns.Add(new TextColumn<TreeNodeViewModel, string>(
            Resources.MinValueStandartEditorHeader, x => x.MinValue, GridLength.Parse("*")));
        source.Columns.Add(new TextColumn<TreeNodeViewModel, string>(
            Resources.MaxValueStandartEditorHeader, x => x.MaxValue, GridLength.Parse("*")));
        source.Columns.Add(new TextColumn<TreeNodeViewModel, string>(
            Resources.DescriptionStandardEditorHeader, x => x.Description,
            GridLength.Parse("*"),
            new TextColumnOptions<TreeNodeViewModel>
            {
                BeginEditGestures = BeginEditGestures.DoubleTap,
            }));

        return source;
    }

    private void Populate(
        IEnumerable<TreeNodeViewModel> treeNodes,
        string[] variableNames)
    {
        // Each node, group nodes included, has its own list cleared and refilled with the same
        // names, going down through every level.
        foreach (var item in treeNodes)
        {
            item.AvailableVariableNames.Clear();

            foreach (var name in variableNames)
            {
                item.AvailableVariableNames.Add(name);
            }

            if (item.Parameters.Any())
            {
                Populate(item.Parameters, variableNames);
            }
        }
    }
}
