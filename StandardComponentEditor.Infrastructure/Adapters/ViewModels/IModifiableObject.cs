using System.Collections.Generic;

namespace StandardComponentEditor.Infrastructure.Adapters.ViewModels;

/// <summary>
/// An object whose modification is judged by comparing the hash of its equality attributes.
/// </summary>
internal interface IModifiableObject
{
    IEnumerable<object> GetEqualityAttributes();
}
