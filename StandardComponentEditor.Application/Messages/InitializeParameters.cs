/*
 * Message carrying a component's id, file name, path and the list of parameter data used to set up
 * that component's parameters.
 */
using System;
using FunctionalProgramming;
using StandardComponentEditor.Application.BoundaryObjects;

namespace StandardComponentEditor.Application.Messages
{
    public class InitializeParameters
    {
        public InitializeParameters(Guid componentId, string fileName, string path, FList<ParameterData> parameterData)
        {
            ComponentId = componentId;
            FileName = fileName;
            Path = path;
            ParameterData = parameterData;
        }

        public Guid ComponentId { get; }

        public string FileName { get; }

        public string Path { get; }

        public FList<ParameterData> ParameterData { get; }
    }
}
