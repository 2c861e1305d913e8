/*
 * Message asking for a component's file content to be deserialized, carrying the component id,
 * file name and the agent that sent the request.
 */
using System;
using AgentModel.Contract;

namespace StandardComponentEditor.Application.Messages
{
    internal class Deserialize
    {
        public Deserialize(string fileName, string componentContent, Guid componentId, IAgent sender)
        {
            FileName = fileName;
            Sender = sender;
            ComponentContent = componentContent;
            ComponentId = componentId;
        }

        public Guid ComponentId { get; }

        public string FileName { get; }

        public IAgent Sender { get; }

        public string ComponentContent { get; }
    }
}
