namespace StandardComponentEditor.Application;

/// <summary>
/// This file contains constants that are defined as the domain.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Name under which the plugin is identified.
    /// </summary>
    public static string PluginName => "standart_editor.plugin";

    /// <summary>
    /// Every component file is saved with this extension.
    /// </summary>
    public static string FileExtension => ".json";
}
