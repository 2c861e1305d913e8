/*
 * Aggregate root holding a component's Guid identity and name. A ComponentSnapshot lets it be
 * rebuilt and captured again.
 */
using AgentModel;

namespace StandardComponentEditor.Application.Domain.Component;

public sealed class Component : AggregateRoot<Guid>
{
    public override Guid UniqueId { get; }
    internal string Name { get; }

    /// <summary>
    /// Rejects Guid.Empty and blank or whitespace names with ArgumentException; the message is null
    /// and the parameter name is set.
    /// </summary>
    internal Component(Guid uniqueId, string name)
    {
        if (uniqueId == Guid.Empty)
        {
            throw new ArgumentException(null, nameof(uniqueId));
        }

        if (string.IsNullOrWhiteSpace(name))
        {
            throw new ArgumentException(null, nameof(name));
        }

        UniqueId = uniqueId;
        Name = name;
    }

    /// <summary>
    /// Restoring from a snapshot bypasses both checks, so the stored values are trusted as they
    /// are.
    /// </summary>
    internal Component(ComponentSnapshot snapshot)
    {
        UniqueId = snapshot.UniqueId;
        Name = snapshot.Name;
    }

    internal ComponentSnapshot CreateSnapshot()
    {
        return new ComponentSnapshot(UniqueId, Name);
    }
}
