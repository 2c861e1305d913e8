/*
 * Result of deserializing a component: its id, its original content and a list of DeserializedData
 * entries, each describing a channel by id, type, description, default value and value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandardComponentEditor.Application.Messages
{
    internal class DeserializeResult
    {
        public DeserializeResult(
            Guid componentId,
            string componentContent,
            IEnumerable<DeserializedData> data)
        {
            ComponentId = componentId;
            ComponentContent = componentContent;
            // Copying to an array materializes the sequence once, so later reads don't
            // re-enumerate the caller's source.
            Data = data.ToArray();
        }

        public IReadOnlyCollection<DeserializedData> Data { get; init; }

        public Guid ComponentId { get; }

        public string ComponentContent { get; }
    }

    internal class DeserializedData
    {
        public required string Description { get; init; }

        public required string DefaultValue { get; init; }

        public required int ChannelType { get; init; }

        public required string Value { get; init; }

        public required int ChannelId { get; init; }
    }
}
