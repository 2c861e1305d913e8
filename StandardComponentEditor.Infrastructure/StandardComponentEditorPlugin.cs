/*
 * Builds one Ninject kernel whose bindings, apart from the two constants, are singletons, so each
 * service, repository and the serializer exists once however often it is resolved. The constructor
 * resolves the services behind the dispatcher's handlers right away. The public properties resolve
 * on each get and return those same instances. AddComponent must run before OpenEditor for the
 * same id, because OpenEditor looks the component's name up in the component repository and throws
 * when it finds none. OpenEditor then makes the presenter on the UI thread and asks for its
 * parameters through the dispatcher.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using AgentModel;
using AgentModel.Contract;
using AgentModel.Implementations;
using Avalonia.Threading;
using EditorModule.MessageSystem;
using FunctionalProgramming;
using Ninject;
using Ninject.Parameters;
using StandardComponentEditor.Application;
using StandardComponentEditor.Application.Domain;
using StandardComponentEditor.Application.Domain.Component;
using Parameter = StandardComponentEditor.Application.Domain.Parameter.Parameter;
using StandardComponentEditor.Application.Domain.Variable;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Application.Messages.ComponentRepository;
using StandardComponentEditor.Application.Repositories;
using StandardComponentEditor.Infrastructure.Adapters;
using Translator = StandardComponentEditor.Infrastructure.Adapters.Translator;
using StandardComponentEditor.Infrastructure.Properties;
using TargetParser;

namespace StandardComponentEditor.Infrastructure;

/// <summary>
/// The plug-in's start, created by the host with its message dispatcher and error agent. It joins
/// the services, repositories and serializer in a Ninject kernel, registers on the dispatcher the
/// messages that the host sends, adds components from a project folder's ioconfig.json and opens
/// their editor tabs, and hands the host the services it calls.
/// </summary>
public sealed class StandardComponentEditorPlugin
{
    /// <summary>
    /// Looked for directly in the project folder that AddComponent is given.
    /// </summary>
    private const string IoConfigFileName = "ioconfig.json";

    /// <summary>
    /// The metadata key that InjectAgentAttribute looks its agent type up under.
    /// </summary>
    private static readonly string InjectAgentKey = typeof(InjectAgentAttribute).FullName!;

    /// <summary>
    /// Every object the plug-in resolves comes from this kernel, and its singletons live as long as
    /// the plug-in does.
    /// </summary>
    private readonly StandardKernel _kernel = new();
    private readonly ISequentiallyMessageDispatcher _messageDispatcher;

    public StandardComponentEditorPlugin(ISequentiallyMessageDispatcher messageDispatcher, IAgent<Exception> errorHandler)
    {
        _messageDispatcher = messageDispatcher;

        // The one dispatcher instance answers requests for either interface.
        _kernel.Bind<ISequentiallyMessageDispatcher, IEventHandler>().ToConstant(messageDispatcher);
        _kernel.Bind<IAgent<Exception>>().ToConstant(errorHandler);
        // Singleton scope makes every service that depends on these share one instance.
        _kernel.Bind<IDomainHandlers>().To<DomainHandlers>().InSingletonScope();
        _kernel.Bind<IParameterValueConverter>().To<ParameterValueConverter>().InSingletonScope();
        _kernel.Bind<IValidateParameterService>().To<ValidateParameterService>().InSingletonScope();

        _kernel.Bind<IRepositoryAgent<Parameter>>().To<ParameterRepository>().InSingletonScope();
        _kernel.Bind<IRepositoryAgent<Component>>().To<ComponentRepository>().InSingletonScope();
        // VariableRepository and ParameterSerializer are both bound as IAgent. The metadata tells
        // the two apart, so each injection point gets the agent type it names through
        // InjectAgentAttribute.
        _kernel.Bind<IReplyAgent, IAgent>().To<VariableRepository>().InSingletonScope()
            .WithMetadata(InjectAgentKey, InjectingAgentType.VariableRepository);
        _kernel.Bind<IAgent>().To<ParameterSerializer>().InSingletonScope()
            .WithMetadata(InjectAgentKey, InjectingAgentType.ParameterSerializer);

        // Services that the host calls and that the dispatcher's handlers use. As singletons they
        // share the repositories bound above.
        _kernel.Bind<IAddNewComponentService>().To<AddNewComponentService>().InSingletonScope();
        _kernel.Bind<IAddNewVariableService>().To<AddNewVariableService>().InSingletonScope();
        _kernel.Bind<IBuildComponentService>().To<BuildComponentService>().InSingletonScope();
        _kernel.Bind<IInitializeComponentFromFileService>().To<InitializeComponentFromFileService>().InSingletonScope();
        _kernel.Bind<IRemoveVariableService>().To<RemoveVariableService>().InSingletonScope();
        _kernel.Bind<IResetAllService>().To<ResetAllService>().InSingletonScope();
        _kernel.Bind<IRollbackParameterChangesService>().To<RollbackParameterChangesService>().InSingletonScope();
        _kernel.Bind<ISaveParametersService>().To<SaveParametersService>().InSingletonScope();
        _kernel.Bind<IShowParametersInEditorService>().To<ShowParametersInEditorService>().InSingletonScope();
        _kernel.Bind<IShowVariableNamesService>().To<ShowVariableNamesService>().InSingletonScope();
        _kernel.Bind<IUpdateParameterValueService>().To<UpdateParameterValueService>().InSingletonScope();
        _kernel.Bind<IUpdateParameterDefaultValueService>().To<UpdateParameterDefaultValueService>().InSingletonScope();
        _kernel.Bind<IDomainEventHandler<VariableChanged>>().To<VariableChangedEventHandler>().InSingletonScope();

        // UpdateValueByParameterUId and UpdateDefaultValueByParameterUId are registered by each
        // editor tab's presenter.
        var addNewComponentService = _kernel.Get<IAddNewComponentService>();
        messageDispatcher.RegisterHandler<ShowParametersInEditor>(_kernel.Get<IShowParametersInEditorService>().Handle);
        messageDispatcher.RegisterHandler<BuildComponent>(_kernel.Get<IBuildComponentService>().Handle);
        // Passes the message's fields straight to Add, so components added through the dispatcher
        // follow the same path as AddComponent.
        messageDispatcher.RegisterHandler<InitializeParameters>(m =>
            addNewComponentService.Add(m.ComponentId, m.Path, m.FileName, m.ParameterData));
        messageDispatcher.RegisterHandler<VariableChanged>(_kernel.Get<IDomainEventHandler<VariableChanged>>().Handle);
    }

    /// <summary>
    /// Each get goes through the kernel, but singleton scope returns the same instance every time.
    /// </summary>
    public ISaveParametersService SaveParametersService => _kernel.Get<ISaveParametersService>();

    public IRollbackParameterChangesService RollbackParameterChangesService => _kernel.Get<IRollbackParameterChangesService>();

    public IInitializeComponentFromFileService InitializeComponentFromFileService => _kernel.Get<IInitializeComponentFromFileService>();

    public IAddNewVariableService AddNewVariableService => _kernel.Get<IAddNewVariableService>();

    public IRemoveVariableService RemoveVariableService => _kernel.Get<IRemoveVariableService>();

    public IResetAllService ResetAllService => _kernel.Get<IResetAllService>();

    /// <summary>
    /// Adds the component made from the folder's ioconfig.json; its file is
    /// &lt;folder&gt;/&lt;name&gt;.json. Returns the new component's id.
    /// </summary>
    public async Task<Guid> AddComponent(string projectFolder, string componentName)
    {
        // The folder is checked before the file, so a missing folder reports
        // DirectoryNotFoundException, not a missing ioconfig.json.
        if (!Directory.Exists(projectFolder))
        {
            throw new DirectoryNotFoundException(Resources.DirectoryNotFound);
        }

        var ioConfigPath = Path.Combine(projectFolder, IoConfigFileName);
        if (!File.Exists(ioConfigPath))
        {
            throw new FileNotFoundException(Resources.IoConfigNotFound, ioConfigPath);
        }

        // The id is made here, before anything is stored, and it is what the caller passes to
        // OpenEditor.
        var componentId = Guid.NewGuid();
        // A parse error in ioconfig.json propagates to the caller, and no component is added.
        var parameterData = Translator.From(InputOutputConfiguration.Parse(await File.ReadAllTextAsync(ioConfigPath)));
        await _kernel.Get<IAddNewComponentService>().Add(componentId, projectFolder, componentName, parameterData.ToFList());

        return componentId;
    }

    /// <summary>
    /// Opens the component's editor tab, titled by the component's name, and asks for its
    /// parameters. The presenter is made on the UI thread, where its messages are handled.
    /// </summary>
    public async Task<TabDocument> OpenEditor(Guid componentId)
    {
        // The Option is None when no component with this id was stored, and IfNone then throws
        // InvalidOperationException before any presenter is made.
        var componentName = await _kernel.Get<IRepositoryAgent<Component>>()
            .Ask<Option<string>>(new LoadComponentNameByUniqueId(componentId))
            .IfNone(() => throw new InvalidOperationException());

        // The presenter is a UI object, so it is resolved on the UI thread. The
        // ConstructorArgument name must match the presenter's constructor parameter, or Ninject
        // cannot bind the id.
        var presenter = await Dispatcher.UIThread.InvokeAsync(() =>
        {
            var editorPresenter = _kernel.Get<EditorPresenter>(new ConstructorArgument("uniqueId", componentId));
            editorPresenter.Title = componentName;
            return editorPresenter;
        });

        // The presenter goes with the message so that the show service can hand the parameters to
        // this tab.
        await _messageDispatcher.Send(new ShowParametersInEditor(componentId, presenter));

        return presenter;
    }
}
