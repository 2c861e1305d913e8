/*
 * Message requesting a build of the component with the given id; the result is expected back as a
 * BuildComponentResult on the supplied return channel.
 */
using System;
using EditorModule.Messages.CommandResults;
using EditorModule.MessageSystem;

namespace StandardComponentEditor.Application.Messages
{
    public class BuildComponent
    {
        public BuildComponent(IMessageChannel<BuildComponentResult> returnChannel, Guid componentUId)
        {
            ReturnChannel = returnChannel;
            ComponentUId = componentUId;
        }

        public IMessageChannel<BuildComponentResult> ReturnChannel { get; }

        public Guid ComponentUId { get; }
    }
}
