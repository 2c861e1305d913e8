/*
 * Message asking the component repository to store the given component aggregate.
 */
using StandardComponentEditor.Application.Domain.Component;

namespace StandardComponentEditor.Application.Messages.ComponentRepository
{
    internal class CreateComponent
    {
        internal CreateComponent(Component aggregate)
        {
            Aggregate = aggregate;
        }

        internal Component Aggregate { get; }
    }
}
