/*
 * Adds a variable to a program and binds it to the parameters that reference it. AddNewVariable
 * loads the variable names already in the program and rejects a duplicate full name. It then sends
 * CreateVarible together with a handler registered for VariableStored. That handler sends an
 * update that sets every parameter matching the full name to a BindedVariable. Along with the
 * update it registers a ParameterStored handler, which validates each stored parameter against the
 * variable's type. Binding and type checks therefore run from event handlers rather than inline in
 * this method.
 */
namespace StandardComponentEditor.Application;

using AgentModel;
using AgentModel.Contract;
using Domain;
using Domain.Parameter;
using Domain.Parameter.Commands;
using Domain.Variable;
using EditorModule.MessageSystem;
using FunctionalProgramming;
using Messages.ParameterRepository;
using Messages.VariableRepository;
using Properties;

internal class AddNewVariableService : IAddNewVariableService
{
    private readonly IReplyAgent _variableRepository;
    private readonly IRepositoryAgent<Domain.Parameter.Parameter> _parameterRepository;
    private readonly IEventHandler _eventHandler;
    private readonly IDomainHandlers _domainHandlers;
    private readonly IValidateParameterService _validateParameterService;

    public AddNewVariableService(
        [InjectAgent(InjectingAgentType.VariableRepository)] IReplyAgent variableRepository,
        IRepositoryAgent<Domain.Parameter.Parameter> parameterRepository,
        IEventHandler eventHandler,
        IDomainHandlers domainHandlers,
        IValidateParameterService validateParameterService)
    {
        _variableRepository = variableRepository;
        _parameterRepository = parameterRepository;
        _eventHandler = eventHandler;
        _domainHandlers = domainHandlers;
        _validateParameterService = validateParameterService;
    }

    public async Task AddNewVariable(Guid id, string variableName, string programName, string typeName)
    {
        // The repository may answer null; that case is treated as no existing names.
        var variableNamesByProgram =
            await _variableRepository.Ask<IEnumerable<string>>(
                new LoadVariableNamesByProgramName(
                    programName));
        var variable = new Variable(
            id,
            new VariableName(variableName, programName),
            new TypeName(typeName));
        // Names that differ only in letter case count as duplicates of the variable's full name.
        if (variableNamesByProgram != null &&
            variableNamesByProgram.Any(v =>
                v.Equals(variable.VariableName.FullName, StringComparison.OrdinalIgnoreCase)))
        {
            throw new InvalidOperationException();
        }

        // The handler registration is passed along with the create message. Binding starts only
        // when VariableStored is raised.
        await _variableRepository.Send(new CreateVarible(
            variable,
            _domainHandlers.RegisterHandler<Domain.Events.VariableStored>(
                _ => UpdateParameterPairingBetweenVariableAndParameter(variable.VariableName))));
        return;

        // Sends the full variable name with a delegate applied to the parameters found by that
        // name. It also registers the type check to run on each ParameterStored event.
        Task UpdateParameterPairingBetweenVariableAndParameter(
            VariableName name) =>
            this._parameterRepository.Send(
                new UpdateParameterByVariableName(
                    delegate(IReadOnlyList<Domain.Parameter.Parameter> parameters)
                    {
                        // Each matched parameter gets an UpdateValue pointing at the new
                        // variable's full name and type.
                        foreach (var p in parameters)
                        {
                            p.Execute(
                                new UpdateValue(
                                    new BindedVariable(variable.VariableName.FullName,
                                        variable.TypeName)));
                        }
                    },
                    name.FullName,
                    this._domainHandlers.RegisterHandler<Domain.Events.ParameterStored>(
                        ev => CheckParameterTypeAgainstVariableType(ev.ParameterUId))
                ));


        // Loads the stored parameter by id and throws if none is found. A non-null result from
        // ValidateVariable against the captured typeName is treated as a type mismatch and
        // formatted into a message.
        void CheckParameterTypeAgainstVariableType(Guid parameterUId)
        {
            var errorList = FList<string>.Empty;
            _parameterRepository.Ask(
                    new LoadParameterByUniqueId(
                        parameterUId))
                .AsOption()
                .Match(
                    parameter =>
                    {
                        if (_validateParameterService.ValidateVariable(
                            parameter,
                            new TypeName(typeName)) != null)
                        {
                            errorList.AddFirst(
                                string.Format(
                                    Resources.IncongruityOfVariableAndParameterTypes,
                                    parameter.Type.Name.Value,
                                    typeName));
                        }
                    },
                    () => { throw new InvalidOperationException(); }
                );
        }
    }
}
