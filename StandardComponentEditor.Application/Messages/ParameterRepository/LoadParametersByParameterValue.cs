/*
 * Query message asking the parameter repository for parameters matching the given value string.
 */
namespace StandardComponentEditor.Application.Messages.ParameterRepository
{
    internal class LoadParametersByParameterValue
    {
        public LoadParametersByParameterValue(
            string value)
        {
            Value = value;
        }
        public string Value { get; set; }
    }
}
