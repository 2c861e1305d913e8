/*
 * Pairs two optional messages, one for the parameter value and one for its default value; either
 * may be null.
 */
namespace StandardComponentEditor.Application.BoundaryObjects;

public sealed class ParameterError
{
   public string? ValueErrorMessage { get; }
   public string? DefaultValueErrorMessage { get; }

   /// <summary>
   /// The first argument fills ValueErrorMessage, not a property named errorMessage.
   /// </summary>
   public ParameterError(string? errorMessage = null, string? defaultValueErrorMessage = null)
   {
      ValueErrorMessage = errorMessage;
      DefaultValueErrorMessage = defaultValueErrorMessage;
   }
}
