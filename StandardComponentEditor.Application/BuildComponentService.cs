/*
 * Answers a BuildComponent request by loading the component's name and then its parameters, and
 * sending a BuildComponentResult on the request's return channel. The two lookups are chained, so
 * the parameter query starts only after the name is available. IfNone throws
 * InvalidOperationException when either lookup yields nothing. Parameters are translated into the
 * built component's properties, and its children are always empty.
 */
namespace StandardComponentEditor.Application;

using AgentModel.Contract;

using Domain.Parameter;

using EditorModule.Messages;
using EditorModule.Messages.CommandResults;

using FunctionalProgramming;

using Messages;
using Messages.ComponentRepository;
using Messages.ParameterRepository;

using System.Collections.Immutable;

public class BuildComponentService : IBuildComponentService
{
    /// <summary>
    /// The repositories are kept as IReplyAgent; only Ask is called on them.
    /// </summary>
    private readonly IReplyAgent _parameterRepo;
    private readonly IReplyAgent _componentRepository;

    public BuildComponentService(IRepositoryAgent<Domain.Parameter.Parameter> parameterRepo,
        IRepositoryAgent<Domain.Component.Component> componentRepository)
    {
        _parameterRepo = parameterRepo;
        _componentRepository = componentRepository;
    }

    public Task Handle(BuildComponent c)
    {
        return this._componentRepository.Ask<Option<string>>(
                new LoadComponentNameByUniqueId(
                    c.ComponentUId))
            .IfNone(() => throw new InvalidOperationException())
            .Bind(componentName => this._parameterRepo.Ask<IEnumerable<Domain.Parameter.Parameter>>(
                    new LoadParametersByComponentId(c.ComponentUId))
                .AsOption()
                .IfNone(() => throw new InvalidOperationException()).Map(parameters =>
                        new BuildComponentResult()
                        {
                            BuildedComponent = new BuildedStandardComponent()
                            {
                                UniqueId = c.ComponentUId,
                                Name = componentName,
                                Properties = Translator.To(parameters).ToImmutableArray(), 
                                Children = ImmutableArray<BuildedNestedComponent>.Empty
                            }
                        }))
            .Tap(async buildResult => await c.ReturnChannel.Send(buildResult));
    }
}
