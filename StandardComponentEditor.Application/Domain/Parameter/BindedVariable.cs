/*
 * Value bound to a named variable of a given TypeName.
 */
namespace StandardComponentEditor.Application.Domain.Parameter;

internal sealed class BindedVariable : BaseParameterValue
{
   public string VariableName { get; }
   public TypeName VariableType { get; }

   public BindedVariable(string variableName, TypeName variableType)
   {
      // Whitespace-only names throw ArgumentNullException too, not only null.
      if (string.IsNullOrWhiteSpace(variableName))
      {
         throw new ArgumentNullException(nameof(variableName));
      }

      VariableName = variableName;
      VariableType = variableType;
   }

   /// <summary>
   /// Only the name is shown; the type is dropped.
   /// </summary>
   public override string AsString()
   {
      return VariableName;
   }

   /// <summary>
   /// Type is included, so the same name with different types compares unequal.
   /// </summary>
   protected override IEnumerable<object> GetEqualityAttributes()
   {
      yield return VariableName;
      yield return VariableType;
   }
}
