/*
 * Restores a component's parameters from its saved parameter file. RollbackParametersBy looks up
 * the file name and asks the serializer to deserialize it, passing this agent along. The
 * DeserializeResult reply reaches HandleDeserializeResult, which asks the parameter repository to
 * update that component's parameters through Apply. UpdateParameter then rewrites each matched
 * parameter's value and default value.
 */
using AgentModel;
using AgentModel.Contract;
using FunctionalProgramming;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Domain.Parameter.Commands;
using StandardComponentEditor.Application.Messages;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace StandardComponentEditor.Application;

internal class RollbackParameterChangesService : BaseAgent, IRollbackParameterChangesService
{
    private readonly IAgent _parameterSerializer;
    private readonly IRepositoryAgent<Domain.Parameter.Parameter> _parameterRepository;

    public RollbackParameterChangesService(IAgent<Exception> errorHandler, IRepositoryAgent<Domain.Parameter.Parameter> parameterRepository,
        [InjectAgent(InjectingAgentType.ParameterSerializer)] IAgent parameterSerializer) : base(errorHandler)
    {
        _parameterRepository = parameterRepository;
        _parameterSerializer = parameterSerializer;
        // Registering the handler here routes the serializer's DeserializeResult reply to
        // HandleDeserializeResult.
        RegisterHandler<DeserializeResult>(HandleDeserializeResult);
    }

    public async Task RollbackParametersBy(Guid componentId)
    {
        // If no file name is stored for the component, this throws InvalidOperationException and
        // nothing is sent to the serializer.
        var parameterFileName = await _parameterRepository.Ask<string?>(
            new Messages.ParameterRepository.LoadComponentFileNameByComponentId(componentId)) ?? throw new InvalidOperationException();

        // The component id sent here comes back as result.ComponentId, which picks the parameters
        // to update.
        await _parameterSerializer.Send(new Deserialize(parameterFileName, string.Empty, componentId, this));
    }

    private Task HandleDeserializeResult(DeserializeResult result)
    {
        return _parameterRepository.Send(new Messages.ParameterRepository.UpdateParametersByComponentUId(
            parameters => Apply(result, parameters), result.ComponentId, null));
    }

    /// <summary>
    /// Every entry in the deserialized data must match a parameter by ChannelId. A missing match
    /// throws InvalidOperationException instead of being skipped. Bits of a bit mask and an @I/@O
    /// pair share their channel's id, so the n-th entry of an id goes to the n-th parameter of it.
    /// </summary>
    internal static IEnumerable<Domain.Parameter.Parameter> Apply(DeserializeResult result, FList<Domain.Parameter.Parameter> parameters)
    {
        // Example: entries with ChannelIds [A, B, A]. The third entry counts one earlier A, so it
        // takes the parameter at index 1 among those with id A. Select is lazy, so updates run
        // only when the sequence is enumerated.
        return result.Data.Select((data, index) =>
            UpdateParameter(parameters.Where(p => data.ChannelId == p.ChannelId)
                    .ElementAtOrDefault(result.Data.Take(index).Count(d => d.ChannelId == data.ChannelId)) ?? throw new InvalidOperationException(),
                data.Value, data.DefaultValue));
    }

    private static Domain.Parameter.Parameter UpdateParameter(Domain.Parameter.Parameter parameter, string? newValue, string? newDefaultValue)
    {
        // The comparison is exact string equality. A value equal to the predefined binded variable
        // name is stored as a PredefinedBindedVariable. A null value fails the check and is stored
        // as an empty ParameterValue.
        if (parameter.PredefinedBindedVariableName != null && parameter.PredefinedBindedVariableName.Equals(newValue))
        {
            parameter.Execute(new UpdateValue(new PredefinedBindedVariable(newValue)));
        }
        else
        {
            parameter.Execute(new UpdateValue(new ParameterValue(newValue ?? string.Empty)));
        }

        // A null default value is passed on unchanged.
        parameter.Execute(new UpdateDefaultValue(newDefaultValue));

        return parameter;
    }
}
