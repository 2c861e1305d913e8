/*
 * Clears the editor state. ResetAll sends the shared ResetRepository.Instance message to the
 * variable, parameter and component repositories in that order. Each send is awaited before the
 * next one starts.
 */
using AgentModel;
using AgentModel.Contract;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Messages;
using System.Threading.Tasks;

namespace StandardComponentEditor.Application;

internal class ResetAllService : IResetAllService
{
    private readonly IAgent _componentRepository;
    private readonly IAgent _parameterRepo;
    private readonly IAgent _variableRepo;

    public ResetAllService([InjectAgent(InjectingAgentType.VariableRepository)] IAgent variableRepo,
        IRepositoryAgent<Domain.Parameter.Parameter> parameterRepo, IRepositoryAgent<Domain.Component.Component> componentRepository)
    {
        _variableRepo = variableRepo;
        _parameterRepo = parameterRepo;
        _componentRepository = componentRepository;
    }

    public async Task ResetAll()
    {
        await _variableRepo.Send(ResetRepository.Instance);
        await _parameterRepo.Send(ResetRepository.Instance);
        await _componentRepository.Send(ResetRepository.Instance);
    }
}
