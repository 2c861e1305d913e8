/*
 * Shows a component's visible parameters in the editor and reports their validation errors. Handle
 * first sends the presenter one ShowParameters message for all parameters. Each entry's min, max
 * and initial value comes from the parameter, or else from its StandardType. Then each parameter
 * is validated in turn, and its own UpdateParameterErrors message is sent, even when the error
 * list is empty. Binded values are checked against the variable's type name from the variable
 * repository. Plain values are parsed to the parameter type's MappedType and then checked.
 */
using AgentModel;
using AgentModel.Contract;
using StandardComponentEditor.Application.BoundaryObjects;
using StandardComponentEditor.Application.Domain;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Application.Messages.ParameterRepository;
using StandardComponentEditor.Application.Messages.VariableRepository;
using StandardComponentEditor.Application.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace StandardComponentEditor.Application;

internal class ShowParametersInEditorService : IShowParametersInEditorService
{
    private readonly IParameterValueConverter _parameterValueConverter;
    private readonly IReplyAgent _parameterRepository;

    private readonly IValidateParameterService _validateParameterService;
    private readonly IReplyAgent _variableRepository;

    public ShowParametersInEditorService(IRepositoryAgent<Domain.Parameter.Parameter> parameterRepository,
        [InjectAgent(InjectingAgentType.VariableRepository)] IReplyAgent variableRepository, IValidateParameterService validateParameterService,
        IParameterValueConverter parameterValueConverter)
    {
        _parameterRepository = parameterRepository;
        _variableRepository = variableRepository;
        _validateParameterService = validateParameterService;
        _parameterValueConverter = parameterValueConverter;
    }

    public async Task Handle(ShowParametersInEditor c)
    {
        var parameters =
            await _parameterRepository.Ask<IReadOnlyCollection<Domain.Parameter.Parameter>>(new LoadVisibleParametersByComponentId(c.ComponentUid));

        // If the repository returns null, nothing is sent to the presenter.
        if (parameters == null)
        {
            return;
        }

        await c.Presenter.Send(
            new ShowParameters(parameters.Select(p =>
            {
                // For a type that is not a StandardType this is null, so the fallbacks below are
                // null too.
                var standardType = p.Type as Domain.Parameter.StandardType;

                // The parameter's own bound wins. Example: a DINT parameter with no MinValue shows
                // int.MinValue.
                var minValue = _parameterValueConverter.ConvertTo(p.MinValue ?? standardType?.Min);
                var maxValue = _parameterValueConverter.ConvertTo(p.MaxValue ?? standardType?.Max);

                // Without a DefaultValue, the type's initial value is used: 0 for numeric types,
                // false for BOOL.
                var initialValue = _parameterValueConverter.ConvertTo(p.DefaultValue ?? standardType?.InitialValue);

                return ShowParameterData.From(p, minValue, maxValue, initialValue);
            })));

        // Validation runs only after the parameters are shown, one parameter at a time. Each
        // binded variable awaits a repository lookup.
        foreach (var parameter in parameters)
        {
            // A fresh list per parameter keeps one parameter's errors out of another's message.
            var parameterErrors = new List<ParameterError>();
            await ValidateParameter(parameter, parameterErrors);
            await c.Presenter.Send(new UpdateParameterErrors(parameter.UniqueId, parameterErrors));
        }
    }

    private async Task ValidateParameter(Domain.Parameter.Parameter parameter, List<ParameterError> parameterErrors)
    {
        // Only BindedVariable and ParameterValue values are checked. Any other value kind yields
        // no error.
        var validationResult = parameter.Value switch
        {
            BindedVariable bindedVariable => await ValidateBindedVariable(parameter, bindedVariable),
            ParameterValue parameterValue => ValidateParameterValue(parameter, parameterValue),
            _ => null
        };

        if (validationResult != null)
        {
            parameterErrors.Add(new ParameterError(validationResult, null));
        }
    }

    private async Task<string?> ValidateBindedVariable(Domain.Parameter.Parameter parameter, BindedVariable bindedVariable)
    {
        // If the variable repository returns no type name, the result is VariableNotFound.
        // Otherwise type compatibility is left to ValidateVariable.
        var typeName = await _variableRepository.Ask<TypeName?>(new LoadTypeNameByVariableName(bindedVariable.VariableName));

        return typeName == null
            ? Resources.VariableNotFound
            : _validateParameterService.ValidateVariable(parameter, typeName);
    }

    private string? ValidateParameterValue(Domain.Parameter.Parameter parameter, ParameterValue parameterValue)
    {
        // An empty or null value is not reported as an error here.
        if (string.IsNullOrEmpty(parameterValue.Value))
        {
            return null;
        }

        // Text that cannot be converted to the parameter type's MappedType gives
        // IncongruityOfValueAndParameterTypes. A converted value goes on to ValidateValue.
        return _parameterValueConverter.TryConvertFrom(parameterValue.Value, parameter.Type.MappedType, out var parsedValue)
            ? _validateParameterService.ValidateValue(parameter, parsedValue)
            : Resources.IncongruityOfValueAndParameterTypes;
    }
}
