/*
 * Message carrying the project path, file name and text content for writing a component file.
 */
namespace StandardComponentEditor.Application.Messages
{
    public class CreateComponentFile
    {
        public CreateComponentFile(string projectPath, string fileName, string content)
        {
            ProjectPath = projectPath;
            FileName = fileName;
            Content = content;
        }

        public string ProjectPath { get; }

        public string FileName { get; }

        public string Content { get; }
    }
}
