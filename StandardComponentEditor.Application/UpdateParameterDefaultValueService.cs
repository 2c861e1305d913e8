/*
 * Handles a request to change a parameter's default value: the parameter repository looks up the
 * parameter by id and runs an update that converts, validates and stores the new default, then
 * reports the stored text and any errors to the requester's presenter. Conversion and range errors
 * don't block the update; the text is stored anyway and the errors are sent alongside it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FunctionalProgramming;
using StandardComponentEditor.Application.BoundaryObjects;
using StandardComponentEditor.Application.Domain;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Domain.Parameter.Commands;
using AgentModel;
using AgentModel.Contract;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Application.Messages.ParameterRepository;
using StandardComponentEditor.Application.Properties;

namespace StandardComponentEditor.Application
{
    internal class UpdateParameterDefaultValueService : IUpdateParameterDefaultValueService
    {
        private readonly IReplyAgent _parameterRepository;
        private readonly IParameterValueConverter _valueConverter;
        private readonly IValidateParameterService _validateParameterService;

        public UpdateParameterDefaultValueService(
            IRepositoryAgent<Parameter> parameterRepository,
            IParameterValueConverter valueConverter,
            IValidateParameterService validateParameterService)
        {
            _parameterRepository = parameterRepository;
            _valueConverter = valueConverter;
            _validateParameterService = validateParameterService;
        }

        public Task Handle(UpdateDefaultValueByParameterUId c)
        {
            // A missing parameter makes the update throw InvalidOperationException; the value
            // message is sent before the error message, so the presenter receives them in that
            // order.
            return _parameterRepository.Send(new UpdateParameterByUniqueId(option =>
                option.Match(async parameter =>
                    {
                        var parameterErrors = new List<ParameterError>();
                        var updatedValue = UpdateDefaultValue(parameter, c.DefaultValue, parameterErrors);
                        await c.Presenter.Send(
                            new Messages.UpdateParameterDefaultValue(c.ParameterUId, updatedValue));
                        await c.Presenter.Send(new UpdateParameterErrors(c.ParameterUId, parameterErrors));
                    },
                    () => throw new System.InvalidOperationException()),
                c.ParameterUId));
        }

        private string UpdateDefaultValue(
            Parameter parameter,
            string newDefaultValue,
            List<ParameterError> parameterErrors)
        {
            // An empty or null default clears the value with no conversion or validation, and no
            // errors are reported.
            if (string.IsNullOrEmpty(newDefaultValue))
            {
                parameter.Execute(new UpdateDefaultValue(newDefaultValue));

                return newDefaultValue;
            }

            // When conversion fails only a type error is recorded; the range check runs only on a
            // converted value.
            if (!_valueConverter.TryConvertFrom(newDefaultValue, parameter.Type.MappedType, out var newValue))
            {
                parameterErrors.Add(new ParameterError(null, Resources.IncongruityOfValueAndParameterTypes));
            }
            else if (_validateParameterService.ValidateValue(parameter, newValue) != null)
            {
                parameterErrors.Add(new ParameterError(null, Resources.GoingBeyondRangeOfAcceptableValues));
            }

            // A converted value is stored in the converter's own text form; if conversion left
            // newValue null, the raw input text is stored as typed.
            var updatedValue = newValue != null ? _valueConverter.ConvertTo(newValue) : newDefaultValue;
            parameter.Execute(new UpdateDefaultValue(updatedValue));

            return updatedValue;
        }
    }
}
