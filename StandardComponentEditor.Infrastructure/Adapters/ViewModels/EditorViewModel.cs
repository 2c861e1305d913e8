/*
 * Holds the editor's top-level tree nodes and the hierarchical grid source that displays them, and
 * gives that source a cell selection model when constructed. Its equality attributes are the nodes
 * in order, which feed the inherited hash.
 */
using Avalonia.Controls;
using Avalonia.Controls.Selection;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace StandardComponentEditor.Infrastructure.Adapters.ViewModels;

internal sealed class EditorViewModel : ModifiableViewModel
{
    public ObservableCollection<TreeNodeViewModel> Parameters { get; }

    public HierarchicalTreeDataGridSource<TreeNodeViewModel> TreeDataGridSource { get; }

    public EditorViewModel(
        IEnumerable<TreeNodeViewModel> parameters,
        HierarchicalTreeDataGridSource<TreeNodeViewModel> treeDataGridSource)
    {
        // Copies the sequence, so later changes to the caller's sequence are not seen here.
        Parameters = new ObservableCollection<TreeNodeViewModel>(parameters);
        TreeDataGridSource = treeDataGridSource;
        TreeDataGridSource.Selection = new TreeDataGridCellSelectionModel<TreeNodeViewModel>(TreeDataGridSource);
    }

    public override IEnumerable<object> GetEqualityAttributes()
    {
        foreach (var parameter in Parameters)
        {
            yield return parameter;
        }
    }
}
