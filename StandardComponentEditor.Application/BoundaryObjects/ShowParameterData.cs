/*
 * Flattens a domain Parameter into a read-only view for an editor. Nulls become empty strings, and
 * enum states become booleans. The channel choices are also worked out here. Min, max and default
 * arrive already formatted, because the Parameter holds them as untyped objects.
 */
using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application.BoundaryObjects;

public class ShowParameterData
{
   public required Guid UniqueId { get; init; }

   public required bool IsVisible { get; init; }
   public required bool IsEditable { get; init; }
   public required bool IsValueEditable { get; init; }
   public required string Name { get; init; }
   public required string Channel { get; init; }
   public required string ParameterType { get; init; }
   public required string Value { get; init; }
   public required string Description { get; init; }
   public required string GroupName { get; init; }
   public required string GroupDescription { get; init; }
   public required string MinValue { get; init; }
   public required string MaxValue { get; init; }
   public required string DefaultValue { get; init; }
   public required IReadOnlyCollection<string> AvailableChannels { get; init; }
   public required IReadOnlyCollection<Guid> Children { get; init; }

   /// <summary>
   /// Name falls back to p.Name when DisplayName is null. IsVisible and IsEditable are true only
   /// for Visible and Editable; Hidden, None and EngineeringMode all give false. Channel uses the
   /// enum name, such as "Input", not the ChannelType.ToString override.
   /// </summary>
   internal static ShowParameterData From(Domain.Parameter.Parameter p, string minValue, string maxValue, string defaultValue)
   {
      return new ShowParameterData
      {
         UniqueId = p.UniqueId,
         IsVisible = p.Visible == VisibilityType.Visible,
         IsEditable = p.Editable == EditabilityType.Editable,
         Name = p.DisplayName ?? p.Name,
         Channel = p.ChannelType.Value.ToString(),
         ParameterType = p.Type.Name.Value,
         Value = p.Value.AsString(),
         Description = p.Description ?? string.Empty,
         Children = p.Children,
         GroupName = p.GroupName ?? string.Empty,
         GroupDescription = p.GroupDescription ?? string.Empty,
         MinValue = minValue,
         MaxValue = maxValue,
         DefaultValue = defaultValue,
         AvailableChannels = p.ChannelType is SwitchableChannelType
            ? new[] { ChannelTypeEnum.Input.ToString(), ChannelTypeEnum.Output.ToString() }
            : Enumerable.Repeat(p.ChannelType.Value.ToString(), 1).ToArray(),
         IsValueEditable = p.CanBindingBeChanged()
      };
   }
}
