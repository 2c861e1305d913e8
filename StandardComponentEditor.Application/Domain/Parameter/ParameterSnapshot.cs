/*
 * Flat persistence form of a Parameter. Enums are plain integers and the channel is split into a
 * direction number and a switchable flag. It is produced by Parameter.CreateSnapshot and consumed
 * by the Parameter(ParameterSnapshot) constructor, so the two must keep the same fields. Holding
 * the value, default, min and max as objects lets any parameter type be captured without
 * conversion.
 */
namespace StandardComponentEditor.Application.Domain.Parameter;

internal sealed class ParameterSnapshot
{
   internal Guid UniqueId { get; }
   internal Guid ComponentUId { get; }
   /// <summary>
   /// These are integer forms of VisibilityType and EditabilityType, cast back with Enum.ToObject
   /// on restore.
   /// </summary>
   internal int Visible { get; }
   internal int Editable { get; }
   /// <summary>
   /// This is the ChannelTypeEnum number of the current direction. For example, a switchable
   /// parameter currently on Output stores 2 with IsSwitchableChannel true.
   /// </summary>
   internal int ChannelType { get; }
   internal TypeName TypeName { get; }
   internal string Name { get; }
   internal string? DisplayName { get; }
   internal string? Description { get; }
   internal string? PredefinedBindedVariableName { get; }
   internal object? DefaultValue { get; }
   internal object? MinValue { get; }
   internal object? MaxValue { get; }
   internal string? GroupName { get; }
   internal string? GroupDescription { get; }
   internal bool IsSwitchableChannel { get; }
   internal bool IsBitMask { get; }
   /// <summary>
   /// The collection reference from the Parameter is stored, not copied.
   /// </summary>
   internal IReadOnlyCollection<Guid> Children { get; }
   internal BaseParameterValue Value { get; }
   internal string? FileName { get; }
   internal int ChannelId { get; }

   /// <summary>
   /// Performs no validation, so invalid numbers surface only when a Parameter is rebuilt from this
   /// snapshot.
   /// </summary>
   public ParameterSnapshot(
      Guid uniqueId,
      Guid componentUId,
      int visible,
      int editable,
      int channelType,
      TypeName typeName,
      string name,
      string? displayName,
      string? description,
      string? predefinedBindedVariableName,
      object? defaultValue,
      object? minValue,
      object? maxValue,
      string? groupName,
      string? groupDescription,
      bool isSwitchableChannel,
      IReadOnlyCollection<Guid> children,
      BaseParameterValue value,
      bool isBitMask,
      string? fileName,
      int channelId)
   {
      ComponentUId = componentUId;
      UniqueId = uniqueId;
      Visible = visible;
      Editable = editable;
      ChannelType = channelType;
      TypeName = typeName;
      Name = name;
      DisplayName = displayName;
      Description = description;
      PredefinedBindedVariableName = predefinedBindedVariableName;
      DefaultValue = defaultValue;
      MinValue = minValue;
      MaxValue = maxValue;
      GroupName = groupName;
      GroupDescription = groupDescription;
      IsSwitchableChannel = isSwitchableChannel;
      Children = children;
      Value = value;
      IsBitMask = isBitMask;
      FileName = fileName;
      ChannelId = channelId;
   }
}
