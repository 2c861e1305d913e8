/*
 * Base for view models whose state is an ordered list of attributes, folded into a hash with the
 * 17/31 scheme where a null attribute counts as 0.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;

namespace StandardComponentEditor.Infrastructure.Adapters.ViewModels;

internal abstract class ModifiableViewModel : ObservableObject, IModifiableObject
{
    public abstract IEnumerable<object> GetEqualityAttributes();

    public override int GetHashCode()
    {
        var hash = 17;
        foreach (var attr in GetEqualityAttributes())
        {
            hash = (hash * 31) + (attr?.GetHashCode() ?? 0);
        }

        return hash;
    }
}
