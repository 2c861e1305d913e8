/*
 * Lists the variable names offered for a parameter. Show loads the parameter by its unique id and
 * throws InvalidOperationException if it is not found. It then loads all variable names, treating
 * a null reply as empty. If the parameter has a predefined binded variable name, that name is
 * appended last.
 */
using AgentModel;
using AgentModel.Contract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace StandardComponentEditor.Application;

internal sealed class ShowVariableNamesService : IShowVariableNamesService
{
    private readonly IReplyAgent _parameterRepository;

    private readonly IReplyAgent _variableRepository;

    public ShowVariableNamesService([InjectAgent(InjectingAgentType.VariableRepository)] IReplyAgent variableRepository,
        IRepositoryAgent<Domain.Parameter.Parameter> parameterRepository)
    {
        _variableRepository = variableRepository;
        _parameterRepository = parameterRepository;
    }

    public async Task<IEnumerable<string>> Show(Guid parameterGuid)
    {
        var parameter = await _parameterRepository.Ask<Domain.Parameter.Parameter?>(new Messages.ParameterRepository.LoadParameterByUniqueId(parameterGuid))
                        ?? throw new InvalidOperationException();

        var allNames = await _variableRepository.Ask<IEnumerable<string>>(new Messages.VariableRepository.LoadAllVariableNames()) ?? Array.Empty<string>();

        // Append puts the predefined name after all repository names and does not remove an equal
        // name already in the list.
        return parameter.PredefinedBindedVariableName == null
            ? allNames
            : allNames.Append(parameter.PredefinedBindedVariableName);
    }
}
