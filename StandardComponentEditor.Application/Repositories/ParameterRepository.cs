using AgentModel;
using AgentModel.Contract;
using FunctionalProgramming;
using StandardComponentEditor.Application.Domain.Events;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Messages.ParameterRepository;

namespace StandardComponentEditor.Application.Repositories;

/// <summary>
/// Keeps parameters as snapshots, in the order they were created, and hands out aggregates rebuilt
/// from them; an updated aggregate is stored again as a new snapshot and raises ParameterStored to
/// the message's handler when one is given.
/// </summary>
internal sealed class ParameterRepository : RepositoryAgent<Parameter>
{
    private readonly OrderedDictionary<Guid, ParameterSnapshot> _snapshots = new();

    public ParameterRepository(IAgent<Exception> errorHandler)
        : base(errorHandler)
    {
    }

    protected override Task<object?> HandleAgentMessage(object msg) =>
        msg switch
        {
            CreateParameter m => Store(m.Handler, m.Aggregate),
            UpdateParameterByUniqueId m => Handle(m),
            UpdateParameterByVariableName m => Handle(m),
            UpdateParametersByComponentUId m => Handle(m),
            LoadParameterByUniqueId m => Reply(Load(m.ParameterUId)),
            LoadParametersByBindedVariableName m => Reply(LoadAll(p =>
                p.Value is BindedVariable v && IsVariableName(v.VariableName, m.BindedVariableName))),
            // An unknown component has no parameters, and is answered with null.
            LoadParametersByComponentId m => Reply(NullIfEmpty(LoadAll(p => p.ComponentUId == m.ComponentId))),
            LoadVisibleParametersByComponentId m => Reply(_snapshots.Values.Any(p => p.ComponentUId == m.ComponentId)
                ? LoadAll(p => p.ComponentUId == m.ComponentId && p.Visible == (int)VisibilityType.Visible)
                : null),
            LoadComponentFileNameByComponentId m => Reply(
                _snapshots.Values.FirstOrDefault(p => p.ComponentUId == m.ComponentId)?.FileName),
            _ => throw new UnhandledMessageException(Name, msg)
        };

    private async Task<object?> Handle(UpdateParameterByUniqueId m)
    {
        var parameter = Load(m.ParameterUId);
        await m.Update(parameter is null ? Option<Parameter>.None : Option<Parameter>.Some(parameter));

        return parameter is null ? null : await Store(m.Handler, parameter);
    }

    /// <summary>
    /// The parameters of the variable are those whose value, a literal or a binding, is its name.
    /// </summary>
    private Task<object?> Handle(UpdateParameterByVariableName m)
    {
        var parameters = LoadAll(p =>
            p.Value is ParameterValue or BindedVariable && IsVariableName(p.Value.AsString(), m.VariableName));
        m.Update(parameters);

        return Store(m.Handler, parameters.ToArray());
    }

    private Task<object?> Handle(UpdateParametersByComponentUId m)
    {
        var parameters = LoadAll(p => p.ComponentUId == m.ComponentUid).ToFList();

        return Store(m.Handler, m.Update(parameters).ToArray());
    }

    private Task<object?> Store(DomainEventHandler? handler, params Parameter[] parameters)
    {
        foreach (var parameter in parameters)
        {
            _snapshots[parameter.UniqueId] = parameter.CreateSnapshot();
            handler.Raise(new ParameterStored(parameter.UniqueId), ErrorHandler);
        }

        return Reply(null);
    }

    private Parameter? Load(Guid parameterUId) =>
        _snapshots.TryGetValue(parameterUId, out var snapshot) ? new Parameter(snapshot) : null;

    private List<Parameter> LoadAll(Func<ParameterSnapshot, bool> predicate) =>
        _snapshots.Values.Where(predicate).Select(s => new Parameter(s)).ToList();

    protected override void Clear() => _snapshots.Clear();

    /// <summary>
    /// Variable names compare without regard to case, as the variable repository compares them.
    /// </summary>
    private static bool IsVariableName(string name, string variableName) =>
        string.Equals(name, variableName, StringComparison.OrdinalIgnoreCase);

    private static List<Parameter>? NullIfEmpty(List<Parameter> parameters) => parameters.Count == 0 ? null : parameters;
}
