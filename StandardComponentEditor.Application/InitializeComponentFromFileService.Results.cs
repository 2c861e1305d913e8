namespace StandardComponentEditor.Application;

using Messages;
using Messages.ParameterRepository;

/// <inheritdoc cref="IInitializeComponentFromFileService" />
internal partial class InitializeComponentFromFileService
{
    /// <summary>
    /// Applies the file's values and default values to the component's parameters, by the same
    /// rules as a rollback from the component's own file.
    /// </summary>
    private Task HandleDeserializeResult(DeserializeResult result)
    {
        return this._parameterRepository.Send(
            new UpdateParametersByComponentUId(
                parameters => RollbackParameterChangesService.Apply(result, parameters),
                result.ComponentId));
    }
}
