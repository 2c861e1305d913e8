/*
 * Represents one node of the parameter tree, with its display and constraint data, an editable
 * Value and DefaultValue that raise change notifications, and its child nodes. Validation messages
 * are stored per property name and read through the IDataErrorInfo indexer. The equality
 * attributes cover identity, the value fields and every child, so an edit anywhere in the subtree
 * changes the hash.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace StandardComponentEditor.Infrastructure.Adapters.ViewModels;

internal sealed class TreeNodeViewModel : ModifiableViewModel, IDataErrorInfo
{
    private const string ErrorsIndexerName = "Errors";
    private readonly Dictionary<string, string> _errors = [];

    private string _value = string.Empty;
    private string _defaultValue = string.Empty;

    public required Guid UniqueGuid { get; init; }
    public required ObservableCollection<string> AvailableChannels { get; init; }
    public required ObservableCollection<string> AvailableVariableNames { get; set; }
    public required string Description { get; init; }
    public required string Name { get; init; }
    public required string DataType { get; init; }
    public required string Value
    {
        get => _value;
        // SetProperty raises PropertyChanged only when the new value differs from the stored one.
        set => SetProperty(ref _value, value);
    }

    public required string DefaultValue
    {
        get => _defaultValue;
        set => SetProperty(ref _defaultValue, value);
    }

    public required string? MinValue { get; init; }
    public required string? MaxValue { get; init; }
    public required string Mode { get; set; }
    public required bool CanValueBeEdited { get; init; }
    public required bool IsEditable { get; init; }
    public required bool IsGroup { get; init; }
    public required ObservableCollection<TreeNodeViewModel> Parameters { get; init; }

    public void SetError(string propertyName, string error)
    {
        // Each property keeps one message, and a second call for the same name replaces the first.
        _errors[propertyName] = error;
        OnPropertyChanged(ErrorsIndexerName);
    }

    public void ClearErrors()
    {
        _errors.Clear();
        OnPropertyChanged(ErrorsIndexerName);
    }

    public bool HasErrors()
    {
        return _errors.Count > 0;
    }

    #region IDataErrorInfo members

    /// <summary>
    /// Reading this always throws, so errors are reported only through the per-property indexer.
    /// </summary>
    public string? Error => throw new NotSupportedException();

    /// <summary>
    /// The indexer is published under the name Errors, the same name that SetError and ClearErrors
    /// pass to OnPropertyChanged.
    /// </summary>
    [IndexerName(ErrorsIndexerName)]
    public string? this[string? columnName]
    {
        get
        {
            if (string.IsNullOrEmpty(columnName))
            {
                return null;
            }

            return _errors.TryGetValue(columnName, out var errorMessage) ? errorMessage : null;
        }
    }

    #endregion

    #region GetEqualityAttributes

    /// <summary>
    /// AvailableChannels, AvailableVariableNames and the three flags are left out, so changes to
    /// them do not alter the hash. Children are hashed recursively.
    /// </summary>
    public override IEnumerable<object?> GetEqualityAttributes()
    {
        yield return UniqueGuid;
        yield return Name;
        yield return Description;
        yield return MinValue;
        yield return MaxValue;
        yield return Mode;
        yield return DataType;
        yield return Value;
        yield return DefaultValue;

        foreach (var parameter in Parameters)
        {
            yield return parameter;
        }
    }

    #endregion
}
