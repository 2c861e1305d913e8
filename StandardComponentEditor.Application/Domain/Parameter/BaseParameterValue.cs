/*
 * Abstract base of the four kinds of parameter value: plain text, binding to a variable, to a
 * predefined variable or to a constant variable. The two factories choose the kind by which names
 * are present.
 */
using AgentModel;

namespace StandardComponentEditor.Application.Domain.Parameter;

internal abstract class BaseParameterValue : ValueObject<BaseParameterValue>
{
   public abstract string AsString();

   /// <summary>
   /// Precedence is constant name, then predefined name, then an empty ParameterValue. For example,
   /// Init(null, "P") yields PredefinedBindedVariable("P"), and Init(null, null) yields a value
   /// whose AsString is "".
   /// </summary>
   internal static BaseParameterValue Init(string? constBindedVariableName, string? predefinedBindedVariableName)
   {
      return constBindedVariableName is not null
         ? new ConstBindedVariable(constBindedVariableName)
         : predefinedBindedVariableName is not null
            ? new PredefinedBindedVariable(predefinedBindedVariableName)
            : ParameterValue.AsEmpty();
   }

   /// <summary>
   /// Constant wins first. Predefined is used only when both parameterValue and bindedVariableName
   /// are null. A BindedVariable needs both name and type. Otherwise the value is plain text, with
   /// null giving "". For example, From("5", "P") yields ParameterValue("5"), and From(null, null,
   /// "v") without a type yields an empty ParameterValue.
   /// </summary>
   internal static BaseParameterValue From(string? parameterValue, string? predefinedBindedVariableName, string? bindedVariableName = null, string? bindedVariableType = null, string? constBindedVariableName = null)
   {
      return constBindedVariableName is not null
         ? new ConstBindedVariable(constBindedVariableName)
         : predefinedBindedVariableName is not null && parameterValue is null && bindedVariableName is null
            ? new PredefinedBindedVariable(predefinedBindedVariableName)
            : bindedVariableName is not null && bindedVariableType is not null
               ? new BindedVariable(bindedVariableName, new TypeName(bindedVariableType))
               : new ParameterValue(parameterValue ?? string.Empty);
   }
}
