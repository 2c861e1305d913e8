/*
 * Names three agent kinds: build component service, variable repository and parameter serializer.
 */
namespace StandardComponentEditor.Application;

public enum InjectingAgentType
{
   BuildComponentService,
   VariableRepository,
   ParameterSerializer
}
