using EditorModule.Messages;
using FunctionalProgramming;
using StandardComponentEditor.Application.Domain.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandardComponentEditor.Application;

/// <summary>
/// Turns parameters into editor messages with the children built before their parents.
/// </summary>
internal static class Translator
{
    /// <summary>
    /// Returns only top-level messages, meaning those not listed as a child of any parameter still
    /// remaining. Children are nested in their parents.
    /// </summary>
    internal static IEnumerable<EditorModule.Messages.Parameter> To(IEnumerable<Domain.Parameter.Parameter> parameters)
    {
        var handledParameters = new Dictionary<Guid, EditorModule.Messages.Parameter>();
        var remainingParameters = parameters.ToList();
        var translatedParameters = new List<EditorModule.Messages.Parameter>();

        //We iterate until every parameter is translated
        while (remainingParameters.Count > 0)
        {
            // The first pass takes leaves. Later passes take any parent whose children are all
            // translated, so the lookup in ToMessage finds each of them. If no remaining parameter
            // matches, the loop never ends.
            Func<Domain.Parameter.Parameter, bool> query = handledParameters.Count == 0
                ? p => p.Children.Count == 0
                : p => p.Children.All(item => handledParameters.ContainsKey(item));

            foreach (var tuple in remainingParameters.Where(item => query(item)).ToArray()
                         .Select(item => (item, parameterAsMessage: ToMessage(item))))
            {
                handledParameters.Add(tuple.item.UniqueId, tuple.parameterAsMessage);
                remainingParameters.Remove(tuple.item);

                // Only the parameters still remaining are checked; a parent is translated after all
                // its children, so a child's parent is still among them.
                if (remainingParameters.SelectMany(item => item.Children).All(item => item != tuple.item.UniqueId))
                {
                    translatedParameters.Add(tuple.parameterAsMessage);
                }
            }
        }

        return translatedParameters;

        EditorModule.Messages.Parameter ToMessage(Domain.Parameter.Parameter p)
        {
            return new EditorModule.Messages.Parameter
            {
                Value = p.Value.AsString(),
                DefaultValue = p.DefaultValue?.ToString(),
                IsSwitchableAsInput = p.ChannelType is SwitchableChannelType switchableChannelType
                    ? switchableChannelType.Value == ChannelTypeEnum.Input
                    : null,
                Children = new System.Collections.ObjectModel.ReadOnlyCollection<EditorModule.Messages.Parameter>(
                        p.Children.Select(item => handledParameters[item]).ToList()),
                IsBitMask = p.IsBitMask,
                Id = p.ChannelId
            };
        }
    }
}
