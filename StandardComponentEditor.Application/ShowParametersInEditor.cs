namespace StandardComponentEditor.Application;

using AgentModel.Contract;

/// <summary>
/// This message creator is used by parameter editors to request parameters. The uniqueId specifies
/// the component, from which the agent request its parameters.
/// </summary>
public class ShowParametersInEditor
{
    /// <summary>
    /// Asks for the parameters of the given component, to be shown through the given presenter
    /// agent.
    /// </summary>
    public ShowParametersInEditor(
        Guid componentUid,
        IAgent presenter)
    {
        this.ComponentUid = componentUid;
        this.Presenter = presenter;
    }

    public Guid ComponentUid { get; }

    public IAgent Presenter { get; }
}
