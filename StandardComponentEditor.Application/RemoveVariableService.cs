/*
 * Removes a variable by its unique id and then reacts to the removal. RemoveBy sends the removal
 * to the variable repository and attaches a handler, registered on the domain handlers, for the
 * VariableRemoved event. When that event arrives, OnVariableRemoved asks the parameter repository
 * for the parameters bound to the removed variable's full name.
 */
using AgentModel;
using AgentModel.Contract;
using EditorModule.MessageSystem;
using StandardComponentEditor.Application.Domain;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Domain.Variable;
using StandardComponentEditor.Application.Messages.VariableRepository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace StandardComponentEditor.Application;

internal class RemoveVariableService : IRemoveVariableService
{
    private readonly IDomainHandlers _domainHandlers;
    private readonly IReplyAgent _parameterRepository;

    private readonly IEventHandler _eventHandler;
    private readonly IReplyAgent _variableRepository;

    public RemoveVariableService([InjectAgent(InjectingAgentType.VariableRepository)] IReplyAgent variableRepository, IRepositoryAgent<Domain.Parameter.Parameter> parameterRepository, IEventHandler eventHandler, IDomainHandlers domainHandlers)
    {
        _variableRepository = variableRepository;
        _parameterRepository = parameterRepository;
        _eventHandler = eventHandler;
        _domainHandlers = domainHandlers;
    }

    /// <summary>
    /// The handler is registered while the message's arguments are built, so it exists before Send
    /// runs.
    /// </summary>
    public async Task RemoveBy(Guid variableId)
    {
        await _variableRepository.Send(new RemoveVariableByUniqueId(variableId,
            _domainHandlers.RegisterHandler<Domain.Events.VariableRemoved>(r => OnVariableRemoved(r.VariableName)))
        );
    }

    /// <summary>
    /// The lookup key is the variable's FullName, not its short name.
    /// </summary>
    private async Task OnVariableRemoved(VariableName variableName)
    {
        await _parameterRepository.Ask<IEnumerable<Domain.Parameter.Parameter>>(new Messages.ParameterRepository.LoadParametersByBindedVariableName(variableName.FullName));
    }
}
