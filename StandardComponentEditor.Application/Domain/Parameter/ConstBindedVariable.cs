/*
 * Binding to a constant variable. While it is the value, Parameter.CanBindingBeChanged returns
 * false.
 */
namespace StandardComponentEditor.Application.Domain.Parameter;

internal sealed class ConstBindedVariable : BaseParameterValue
{
   internal string VariableName { get; }

   public ConstBindedVariable(string variableName)
   {
      // Whitespace-only names throw ArgumentNullException as well.
      if (string.IsNullOrWhiteSpace(variableName))
      {
         throw new ArgumentNullException(nameof(variableName));
      }

      VariableName = variableName;
   }

   public override string AsString()
   {
      return VariableName;
   }

   protected override IEnumerable<object> GetEqualityAttributes()
   {
      yield return VariableName;
   }
}
