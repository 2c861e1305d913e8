/*
 * Plain textual parameter value.
 */
namespace StandardComponentEditor.Application.Domain.Parameter;

internal sealed class ParameterValue : BaseParameterValue
{
   internal string Value { get; }

   public ParameterValue(string value)
   {
      // Null throws ArgumentNullException, but an empty string is allowed and is what AsEmpty
      // produces.
      Value = value ?? throw new ArgumentNullException(nameof(value));
   }

   public static ParameterValue AsEmpty()
   {
      return new ParameterValue(string.Empty);
   }

   public override string AsString()
   {
      return Value;
   }

   protected override IEnumerable<object> GetEqualityAttributes()
   {
      yield return Value;
   }
}
