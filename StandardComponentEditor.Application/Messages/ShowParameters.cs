/*
 * Message carrying display data for a set of parameters, copied into an array so the input
 * sequence is enumerated once.
 */
using System.Collections.Generic;
using System.Linq;
using StandardComponentEditor.Application.BoundaryObjects;

namespace StandardComponentEditor.Application.Messages
{
    public class ShowParameters
    {
        public ShowParameters(IEnumerable<ShowParameterData> parametersData)
        {
            Parameters = parametersData.ToArray();
        }

        public IReadOnlyCollection<ShowParameterData> Parameters { get; }
    }
}
