/*
 * Reply to a Serialize request, naming the component that was serialized.
 */
using System;

namespace StandardComponentEditor.Application.Messages
{
    internal class SerializeResult
    {
        public SerializeResult(Guid componentId)
        {
            ComponentId = componentId;
        }

        public Guid ComponentId { get; }
    }
}
