/*
 * Aggregate root for one parameter of a component. It holds identity, type, channel, display texts
 * and limits, plus a current value that is a BaseParameterValue. It can be built directly or
 * rebuilt from a ParameterSnapshot, and CreateSnapshot produces the matching snapshot. After
 * construction, Value and DefaultValue change only through the UpdateValue and UpdateDefaultValue
 * command handlers. Both constructors must therefore call RegisterHandlers.
 */
using AgentModel;
using StandardComponentEditor.Application.Domain.Parameter.Commands;

namespace StandardComponentEditor.Application.Domain.Parameter;

public class Parameter : AggregateRoot<Guid>
{
   public override Guid UniqueId { get; }
   /// <summary>
   /// The private setter is used only in the constructors and HandleUpdateValue.
   /// </summary>
   internal BaseParameterValue Value { get; private set; }
   internal string? PredefinedBindedVariableName { get; }
   internal Guid ComponentUId { get; }
   internal VisibilityType Visible { get; }
   internal EditabilityType Editable { get; }
   internal ChannelType ChannelType { get; }
   internal BaseParameterType Type { get; }
   internal string Name { get; }
   internal string? DisplayName { get; }
   internal string? Description { get; }
   /// <summary>
   /// Untyped and nullable; it is replaced only by HandleUpdateDefaultValue after construction.
   /// </summary>
   internal object? DefaultValue { get; private set; }
   internal object? MinValue { get; }
   internal object? MaxValue { get; }
   internal string? GroupName { get; }
   internal string? GroupDescription { get; }
   /// <summary>
   /// This is init-only and not set by the main constructor, so it stays false unless an object
   /// initializer or the snapshot constructor sets it.
   /// </summary>
   public bool IsBitMask { get; init; }
   /// <summary>
   /// Defaults to an empty array, so Children is not null unless a caller assigns null.
   /// </summary>
   public IReadOnlyCollection<Guid> Children { get; init; } = Array.Empty<Guid>();
   internal string? FileName { get; init; }
   internal int ChannelId { get; init; }

   /// <summary>
   /// Performs no argument validation; IsBitMask and Children are left to object initializers.
   /// </summary>
   internal Parameter(Guid uniqueId,
      Guid componentUId,
      string name,
      VisibilityType visible,
      EditabilityType editable,
      ChannelType channel,
      BaseParameterType parameterType,
      BaseParameterValue value,
      string? fileName,
      int channelId,
      string? displayName = null,
      object? defaultValue = null,
      object? minValue = null,
      object? maxValue = null,
      string? description = null,
      string? groupName = null,
      string? groupDescription = null,
      string? predefinedBindedVariableName = null)
   {
      UniqueId = uniqueId;
      ComponentUId = componentUId;
      Visible = visible;
      Name = name;
      ChannelType = channel;
      Type = parameterType;
      PredefinedBindedVariableName = predefinedBindedVariableName;
      DisplayName = displayName;
      DefaultValue = defaultValue;
      MinValue = minValue;
      MaxValue = maxValue;
      Description = description;
      GroupName = groupName;
      GroupDescription = groupDescription;
      Editable = editable;
      Value = value;
      FileName = fileName;
      ChannelId = channelId;

      RegisterHandlers();
   }

   /// <summary>
   /// Enum.ToObject accepts any integer without checking it is a defined member. The ChannelType
   /// constructors, however, throw for anything other than Input or Output.
   /// </summary>
   internal Parameter(ParameterSnapshot p)
   {
      IsBitMask = p.IsBitMask;
      UniqueId = p.UniqueId;
      ComponentUId = p.ComponentUId;
      Visible = (VisibilityType)Enum.ToObject(typeof(VisibilityType), p.Visible);
      Name = p.Name;
      // The stored flag decides whether the subclass is rebuilt, because the integer alone cannot
      // record switchability.
      ChannelType = p.IsSwitchableChannel
         ? new SwitchableChannelType((ChannelTypeEnum)Enum.ToObject(typeof(ChannelTypeEnum), p.ChannelType))
         : new ChannelType((ChannelTypeEnum)Enum.ToObject(typeof(ChannelTypeEnum), p.ChannelType));
      Type = ParameterTypeFactory.GetType(p.TypeName.Value);
      PredefinedBindedVariableName = p.PredefinedBindedVariableName;
      DisplayName = p.DisplayName;
      DefaultValue = p.DefaultValue;
      MinValue = p.MinValue;
      MaxValue = p.MaxValue;
      Description = p.Description;
      GroupName = p.GroupName;
      GroupDescription = p.GroupDescription;
      Editable = (EditabilityType)Enum.ToObject(typeof(EditabilityType), p.Editable);
      Value = p.Value;
      Children = p.Children;
      FileName = p.FileName;
      ChannelId = p.ChannelId;

      RegisterHandlers();
   }

   /// <summary>
   /// Enums are stored as their integer values. Switchability is taken from the runtime type, so
   /// the snapshot constructor rebuilds the same channel subclass.
   /// </summary>
   internal ParameterSnapshot CreateSnapshot()
   {
      return new ParameterSnapshot(
         UniqueId,
         ComponentUId,
         (int)Visible,
         (int)Editable,
         (int)ChannelType.Value,
         Type.Name,
         Name,
         DisplayName,
         Description,
         PredefinedBindedVariableName,
         DefaultValue,
         MinValue,
         MaxValue,
         GroupName,
         GroupDescription,
         ChannelType is SwitchableChannelType,
         Children,
         Value,
         IsBitMask,
         FileName,
         ChannelId
      );
   }

   /// <summary>
   /// Only a ConstBindedVariable fixes the binding; plain values and the other bindings allow
   /// change.
   /// </summary>
   internal bool CanBindingBeChanged()
   {
      return Value is not ConstBindedVariable;
   }

   /// <summary>
   /// Both constructors call this, so either way of creating a Parameter accepts the two commands.
   /// </summary>
   private void RegisterHandlers()
   {
      RegisterHandler<UpdateValue>(HandleUpdateValue);
      RegisterHandler<UpdateDefaultValue>(HandleUpdateDefaultValue);
   }

   private void HandleUpdateValue(UpdateValue c)
   {
      Value = c.Value;
   }

   private void HandleUpdateDefaultValue(UpdateDefaultValue c)
   {
      DefaultValue = c.Value;
   }
}
