/*
 * Ninject constraint that picks the binding whose metadata, stored under this attribute's full
 * type name, equals the requested InjectingAgentType.
 */
namespace StandardComponentEditor.Application;

using AgentModel.Contract;
using Ninject.Activation;
using Ninject.Parameters;
using Ninject.Planning.Bindings;
using Ninject.Syntax;


public class InjectAgentAttribute : Ninject.ConstraintAttribute
{
    private InjectingAgentType _agentType;

    public InjectAgentAttribute(
        InjectingAgentType agentType)
    {
        _agentType = agentType;
    }
    public override bool Matches(IBindingMetadata metadata)
    {
        // A binding lacking that metadata key never matches.
        return metadata.Has(this.GetType().FullName!) && metadata.Get<InjectingAgentType>(this.GetType().FullName!) == this._agentType;
    }
}
