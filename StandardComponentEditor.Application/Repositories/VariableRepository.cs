/*
 * Stores Variable objects as given, keyed by unique id in creation order, and answers lookups by
 * full name or program name. Store and Remove raise their domain events to the message's handler
 * without waiting for it. Each reply is sent only after the change is made.
 */
using AgentModel;
using AgentModel.Contract;
using FunctionalProgramming;
using StandardComponentEditor.Application.Domain.Events;
using StandardComponentEditor.Application.Domain.Variable;
using StandardComponentEditor.Application.Messages.VariableRepository;

namespace StandardComponentEditor.Application.Repositories;

/// <summary>
/// Keeps the program variables. A variable's name is its full name ("Program.Name"), and names
/// compare without regard to case, as the duplicate check of a new variable does.
/// </summary>
internal sealed class VariableRepository : RepositoryAgent<Variable>
{
    private readonly OrderedDictionary<Guid, Variable> _variables = new();

    public VariableRepository(IAgent<Exception> errorHandler)
        : base(errorHandler)
    {
    }

    /// <summary>
    /// UpdateVariableByUniqueId passes the update function an Option that is None for an unknown
    /// id, and stores whatever variable it returns. So an update can add a variable that was not
    /// there before, under that variable's own unique id.
    /// </summary>
    protected override Task<object?> HandleAgentMessage(object msg) =>
        msg switch
        {
            CreateVarible m => Store(m.Aggregate, m.Handler),
            UpdateVariableByUniqueId m => Store(
                m.Update(_variables.TryGetValue(m.VariableUId, out var variable)
                    ? Option<Variable>.Some(variable)
                    : Option<Variable>.None),
                m.Handler),
            RemoveVariableByUniqueId m => Remove(m),
            LoadVariableByName m => Reply(FindByName(m.Name)),
            LoadTypeNameByVariableName m => Reply(FindByName(m.VariableName)?.TypeName),
            LoadAllVariableNames => Reply(_variables.Values.Select(v => v.VariableName.FullName).ToArray()),
            LoadVariableNamesByProgramName m => Reply(_variables.Values
                .Where(v => string.Equals(v.VariableName.ProgramName, m.ProgramName, StringComparison.OrdinalIgnoreCase))
                .Select(v => v.VariableName.FullName)
                .ToArray()),
            _ => throw new UnhandledMessageException(Name, msg)
        };

    /// <summary>
    /// Storing under an id already present replaces that variable and keeps its place in the order.
    /// VariableStored is raised either way.
    /// </summary>
    private Task<object?> Store(Variable variable, DomainEventHandler? handler)
    {
        _variables[variable.UniqueId] = variable;
        handler.Raise(new VariableStored(variable.VariableName), ErrorHandler);

        return Reply(null);
    }

    private Task<object?> Remove(RemoveVariableByUniqueId m)
    {
        // VariableRemoved is raised only when the id was present. An unknown id is answered with
        // null and raises no event.
        if (_variables.Remove(m.UniqueId, out var variable))
        {
            m.Handler.Raise(new VariableRemoved(variable.VariableName), ErrorHandler);
        }

        return Reply(null);
    }

    /// <summary>
    /// Returns the first match in creation order. For example, "program.speed" finds
    /// "Program.Speed". With no match it returns null, so LoadTypeNameByVariableName also answers
    /// null.
    /// </summary>
    private Variable? FindByName(string name) =>
        _variables.Values.FirstOrDefault(v =>
            string.Equals(v.VariableName.FullName, name, StringComparison.OrdinalIgnoreCase));

    protected override void Clear() => _variables.Clear();
}
