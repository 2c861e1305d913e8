/*
 * Starts loading a component from file content by sending Deserialize to the serializer agent,
 * with this service as the reply target. The answer comes back as a DeserializeResult message,
 * handled by HandleDeserializeResult, not through the returned task.
 */
namespace StandardComponentEditor.Application;

using AgentModel;
using AgentModel.Contract;

using Messages;

/// <inheritdoc cref="IInitializeComponentFromFileService" />
internal partial class InitializeComponentFromFileService : BaseAgent, IInitializeComponentFromFileService
{
    private readonly IReplyAgent _parameterRepository;
    private readonly IAgent _parameterSerializer;

    public InitializeComponentFromFileService(
        IAgent<Exception> errorHandler,
        IRepositoryAgent<Domain.Parameter.Parameter> parameterRepository,
        [InjectAgent(InjectingAgentType.ParameterSerializer)] IAgent parameterSerializer)
        : base(errorHandler)
    {
        _parameterRepository = parameterRepository;
        _parameterSerializer = parameterSerializer;

        // Registered in the constructor, before any Deserialize can be sent, so a reply always has
        // a handler.
        this.RegisterHandler<DeserializeResult>(this.HandleDeserializeResult);
    }

    public Task InitializeFrom(string componentContent, string fileName, Guid componentId)
    {
        return this._parameterSerializer.Send(
            new Deserialize(
                fileName,
                componentContent,
                componentId,
                this));
    }
}
