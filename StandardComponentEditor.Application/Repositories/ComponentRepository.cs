/*
 * Stores each component as a snapshot in one dictionary keyed by its unique id, and rebuilds a
 * Component from that snapshot only to read its name. Requests are handled one at a time through
 * the base agent, and a ResetRepository message empties the dictionary through Clear.
 */
using AgentModel;
using AgentModel.Contract;
using FunctionalProgramming;
using StandardComponentEditor.Application.Domain.Component;
using StandardComponentEditor.Application.Messages.ComponentRepository;

namespace StandardComponentEditor.Application.Repositories;

/// <summary>
/// Keeps components as snapshots.
/// </summary>
internal sealed class ComponentRepository : RepositoryAgent<Component>
{
    private readonly Dictionary<Guid, ComponentSnapshot> _snapshots = new();

    public ComponentRepository(IAgent<Exception> errorHandler)
        : base(errorHandler)
    {
    }

    protected override Task<object?> HandleAgentMessage(object msg) =>
        msg switch
        {
            CreateComponent m => Store(m.Aggregate),
            LoadComponentNameByUniqueId m => Reply(_snapshots.TryGetValue(m.UniqueId, out var snapshot)
                ? Option<string>.Some(new Component(snapshot).Name)
                : Option<string>.None),
            _ => throw new UnhandledMessageException(Name, msg)
        };

    private Task<object?> Store(Component component)
    {
        // A second CreateComponent with the same unique id replaces the earlier snapshot without
        // error.
        _snapshots[component.UniqueId] = component.CreateSnapshot();

        return Reply(null);
    }

    /// <summary>
    /// Called by the base agent on ResetRepository, after which every name lookup answers None.
    /// </summary>
    protected override void Clear() => _snapshots.Clear();
}
