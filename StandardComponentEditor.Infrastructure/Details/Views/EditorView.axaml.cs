/*
 * Avalonia user control code-behind whose constructor loads its layout from the paired markup
 * file.
 */
using Avalonia.Controls;

namespace StandardComponentEditor.Infrastructure.Details.Views;

public partial class EditorView : UserControl
{
    public EditorView() { InitializeComponent(); }
}
