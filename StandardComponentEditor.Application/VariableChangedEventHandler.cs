/*
 * Keeps the variable repository in step with VariableChanged events: a valid event creates or
 * replaces the variable, an invalid one removes it.
 */
using System.Threading.Tasks;
using FunctionalProgramming;
using AgentModel;
using AgentModel.Contract;
using StandardComponentEditor.Application.Domain;
using StandardComponentEditor.Application.Domain.Variable;
using StandardComponentEditor.Application.Messages.VariableRepository;

namespace StandardComponentEditor.Application
{
    internal class VariableChangedEventHandler : IDomainEventHandler<VariableChanged>
    {
        private readonly IReplyAgent _variableRepository;

        public VariableChangedEventHandler(
            [InjectAgent(InjectingAgentType.VariableRepository)] IReplyAgent variableRepository)
        {
            _variableRepository = variableRepository;
        }

        public Task Handle(VariableChanged @event)
        {
            // On update the stored variable's existing id is kept and its name and type are
            // rebuilt from the event; if none exists, a new one is created under the event's id. A
            // blank TypeName in the event makes the TypeName constructor throw
            // ArgumentNullException.
            return @event.IsValid
                ? _variableRepository.Send(new UpdateVariableByUniqueId(option => option.Match(v =>
                        new Variable(v.UniqueId, new VariableName(@event.Name, @event.ProgramName), new TypeName(@event.TypeName)),
                    () => new Variable(
                        @event.VariableUId,
                        new VariableName(@event.Name, @event.ProgramName),
                        new TypeName(@event.TypeName))),
                    @event.VariableUId))
                : _variableRepository.Send(new RemoveVariableByUniqueId(@event.VariableUId));
        }
    }
}
