/*
 * Plain holder of a component's id and name, produced by Component.CreateSnapshot and read back by
 * Component.
 */
namespace StandardComponentEditor.Application.Domain.Component;

internal sealed class ComponentSnapshot
{
    internal Guid UniqueId { get; }
    internal string Name { get; }

    internal ComponentSnapshot(Guid uniqueId, string name)
    {
        UniqueId = uniqueId;
        Name = name;
    }
}
