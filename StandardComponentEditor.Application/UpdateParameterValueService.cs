/*
 * Handles a request to change a parameter's value, which may be text naming a variable or a
 * literal. The parameter repository loads the parameter by id and runs the update: a match with
 * the parameter's predefined bound variable name wins first, then a variable found by that name in
 * the variable repository, otherwise the text is converted, range-checked and stored as a literal.
 * Any errors collected are sent to the presenter as one UpdateParameterErrors message at the end.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FunctionalProgramming;
using StandardComponentEditor.Application.BoundaryObjects;
using StandardComponentEditor.Application.Domain;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Domain.Parameter.Commands;
using StandardComponentEditor.Application.Domain.Variable;
using AgentModel;
using AgentModel.Contract;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Application.Messages.ParameterRepository;
using StandardComponentEditor.Application.Messages.VariableRepository;
using StandardComponentEditor.Application.Properties;

namespace StandardComponentEditor.Application
{
    internal sealed class UpdateParameterValueService : IUpdateParameterValueService
    {
        private readonly IReplyAgent _parameterRepository;
        private readonly IReplyAgent _variableRepository;
        private readonly IParameterValueConverter _valueConverter;
        private readonly IValidateParameterService _validateParameterService;

        public UpdateParameterValueService(
            IRepositoryAgent<Parameter> parameterRepository,
            [InjectAgent(InjectingAgentType.VariableRepository)] IReplyAgent variableRepository,
            IParameterValueConverter valueConverter,
            IValidateParameterService validateParameterService)
        {
            _parameterRepository = parameterRepository;
            _variableRepository = variableRepository;
            _valueConverter = valueConverter;
            _validateParameterService = validateParameterService;
        }

        public Task Handle(UpdateValueByParameterUId c)
        {
            // If the repository finds no parameter, the update throws InvalidOperationException
            // and nothing is sent to the presenter.
            return _parameterRepository.Send(new UpdateParameterByUniqueId(option =>
                option.Match(async parameter =>
                    {
                        var parameterErrors = new List<ParameterError>();
                        // A predefined binding skips the variable lookup entirely and reports no
                        // errors.
                        if (!TryUpdateToPredefinedVariable(parameter, c.Value))
                        {
                            // AsOption turns a missing variable into the empty case, which falls
                            // back to treating the text as a literal value.
                            await _variableRepository.Ask<Variable>(new LoadVariableByName(c.Value))
                                .AsOption()
                                .Match(variable =>
                                    {
                                        // Only the literal branch sends UpdateParameterValue;
                                        // binding to a variable sends just the error list.
                                        UpdateToVariable(parameter, c.Value, variable.TypeName, parameterErrors);

                                        return Task.CompletedTask;
                                    },
                                    () =>
                                    {
                                        var updatedValue = UpdateToValue(parameter, c.Value, parameterErrors);

                                        return c.Presenter.Send(
                                            new Messages.UpdateParameterValue(c.ParameterUId, updatedValue));
                                    });
                        }

                        // This message goes out on all three paths, with an empty list when
                        // nothing failed.
                        await c.Presenter.Send(new UpdateParameterErrors(parameter.UniqueId, parameterErrors));
                    },
                    () => throw new System.InvalidOperationException()),
                c.ParameterUId));
        }

        private static bool TryUpdateToPredefinedVariable(Parameter parameter, string value)
        {
            // The comparison is ordinal and case-sensitive, so "Speed" doesn't match a predefined
            // name "speed".
            if (parameter.PredefinedBindedVariableName == null
                || !parameter.PredefinedBindedVariableName.Equals(value, System.StringComparison.Ordinal))
            {
                return false;
            }

            parameter.Execute(new UpdateValue(new PredefinedBindedVariable(parameter.PredefinedBindedVariableName)));

            return true;
        }

        private void UpdateToVariable(
            Parameter parameter,
            string variableName,
            TypeName variableTypeName,
            List<ParameterError> parameterErrors)
        {
            // The binding is stored before its type is checked, so a mismatched variable stays
            // bound and only an error is reported.
            var variableParameter = new BindedVariable(variableName, variableTypeName);
            parameter.Execute(new UpdateValue(variableParameter));

            if (_validateParameterService.ValidateVariable(parameter, variableParameter.VariableType) != null)
            {
                parameterErrors.Add(new ParameterError(
                    string.Format(
                        Resources.IncongruityOfVariableAndParameterTypes,
                        parameter.Type.Name.Value,
                        variableTypeName.Value),
                    null));
            }
        }

        private string UpdateToValue(
            Parameter parameter,
            string value,
            List<ParameterError> parameterErrors)
        {
            // Empty or null text is stored as is, with no conversion, no range check and no error.
            if (string.IsNullOrEmpty(value))
            {
                parameter.Execute(new UpdateValue(
                new ParameterValue(value)));

                return value;
            }

            // A failed conversion records only the type error; the range check needs a converted
            // value.
            if (!_valueConverter.TryConvertFrom(value, parameter.Type.MappedType, out var parameterValue))
            {
                parameterErrors.Add(
                    new ParameterError(Resources.IncongruityOfValueAndParameterTypes, null));
            }
            else if (_validateParameterService.ValidateValue(parameter, parameterValue) != null)
            {
                    parameterErrors.Add(
                        new ParameterError(Resources.GoingBeyondRangeOfAcceptableValues, null));
            }

            // A converted value is stored in the converter's text form, which is also what the
            // presenter receives; if parameterValue is null the raw text is kept.
            var updatedValue = parameterValue != null ? _valueConverter.ConvertTo(parameterValue) : value;
            parameter.Execute(new UpdateValue(new ParameterValue(updatedValue)));

            return updatedValue;
        }
    }
}
