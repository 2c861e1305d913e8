namespace StandardComponentEditor.Application;

using AgentModel.Contract;

/// <summary>
/// This message is used by parameter editors to update the default value of one parameter located
/// by the provided unique Id.
/// </summary>
public class UpdateDefaultValueByParameterUId
{
    /// <summary>
    /// The value stays a string here; conversion to the parameter's type happens where the message
    /// is handled.
    /// </summary>
    public UpdateDefaultValueByParameterUId(
        Guid parameterUId,
        string value,
        IAgent presenter)
    {
        ParameterUId = parameterUId;
        DefaultValue = value;
        Presenter = presenter;
    }

    public Guid ParameterUId { get; }

    public string DefaultValue { get; }

    public IAgent Presenter { get; }
}
