/*
 * Writes a component's parameters to the file the parameter repository has stored for it. Save
 * looks up that file name, then sends Serialize with the component id, the file name and this
 * agent to the serializer. A missing file name throws InvalidOperationException before anything is
 * sent.
 */
using AgentModel;
using AgentModel.Contract;
using EditorModule.MessageSystem;
using StandardComponentEditor.Application.Messages;
using System;
using System.Threading.Tasks;

namespace StandardComponentEditor.Application;

internal class SaveParametersService : BaseAgent, ISaveParametersService
{
    private readonly IReplyAgent _parameterRepository;

    private readonly IAgent _parameterSerializer;
    private readonly IEventHandler _eventHandler;

    public SaveParametersService(IAgent<Exception> errorHandler, IRepositoryAgent<Domain.Parameter.Parameter> parameterRepository,
        [InjectAgent(InjectingAgentType.ParameterSerializer)] IAgent parameterSerializer, IEventHandler eventHandler) : base(errorHandler)
    {
        _parameterRepository = parameterRepository;
        _parameterSerializer = parameterSerializer;
        _eventHandler = eventHandler;
    }

    public async Task Save(Guid componentId)
    {
        var parameterFileName = await _parameterRepository.Ask<string?>(
            new Messages.ParameterRepository.LoadComponentFileNameByComponentId(componentId)) ?? throw new InvalidOperationException();

        // Unlike Deserialize, Serialize takes the component id first and the file name second.
        await _parameterSerializer.Send(new Serialize(componentId, parameterFileName, this));
    }
}
