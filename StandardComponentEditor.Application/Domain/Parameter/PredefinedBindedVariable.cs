/*
 * Binding to a predefined variable. Its name is private and readable only through AsString.
 */
namespace StandardComponentEditor.Application.Domain.Parameter;

internal sealed class PredefinedBindedVariable : BaseParameterValue
{
   private string VariableName { get; }

   public PredefinedBindedVariable(string variableName)
   {
      // Blank or whitespace names throw ArgumentNullException.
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
