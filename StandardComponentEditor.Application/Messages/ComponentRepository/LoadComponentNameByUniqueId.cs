/*
 * Query message asking the component repository for a component's name by its unique id.
 */
using System;

namespace StandardComponentEditor.Application.Messages.ComponentRepository
{
    internal class LoadComponentNameByUniqueId
    {
        public LoadComponentNameByUniqueId(Guid uniqueId)
        {
            UniqueId = uniqueId;
        }

        internal Guid UniqueId { get; }
    }
}
