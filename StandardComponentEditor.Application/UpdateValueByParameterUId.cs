namespace StandardComponentEditor.Application;

using AgentModel.Contract;
using Domain.Parameter;
using System;

/// <summary>
/// This message creator is used by parameter editors to update the value attribute of one parameter
/// located by the provided unique Id.
/// </summary>
public class UpdateValueByParameterUId
{
    /// <summary>
    /// The new value stays a string, and the presenter is the agent that receives the outcome.
    /// </summary>
    public UpdateValueByParameterUId(Guid parameterUId, string value, IAgent presenter)
    {
        ParameterUId = parameterUId;
        Value = value;
        Presenter = presenter;
    }

    public Guid ParameterUId { get; }

    public string Value { get; }

    public IAgent Presenter { get; }
}
