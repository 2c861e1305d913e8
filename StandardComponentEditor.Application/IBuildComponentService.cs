/*
 * Handles a BuildComponent message asynchronously.
 */
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Domain.Variable;
using StandardComponentEditor.Application.Messages;

namespace StandardComponentEditor.Application;

public interface IBuildComponentService
{
    Task Handle(BuildComponent c);
}
