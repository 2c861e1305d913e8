/*
 * Message asking for a component to be serialized to the named file; the sending agent is optional
 * and defaults to null.
 */
using System;
using AgentModel.Contract;

namespace StandardComponentEditor.Application.Messages
{
    internal class Serialize
    {
        public Serialize(Guid componentId, string fileName, IAgent sender = null)
        {
            ComponentId = componentId;
            FileName = fileName;
            Sender = sender;
        }

        public Guid ComponentId { get; }

        public string FileName { get; }

        public IAgent Sender { get; }
    }
}
