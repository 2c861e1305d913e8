/*
 * Immutable carrier that moves a component's parameter definitions across the application
 * boundary. IAddNewComponentService.Add takes a list of these. Every value is set once through the
 * constructor and exposed read-only. Nesting goes through SubParameters, so one instance can stand
 * for a whole tree of parameters. Default, min and max values stay raw strings, and no check is
 * done here.
 */
using FunctionalProgramming;
using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application.BoundaryObjects;

public class ParameterData
{
	public string ParameterName { get; }
	public string ParameterType { get; }
	/// <summary>
	/// This is the raw ChannelTypeEnum, so it can carry None or Switchable, both of which the
	/// domain ChannelType constructor rejects.
	/// </summary>
	public ChannelTypeEnum ParameterMode { get; }
	public string FixVariableName { get; }
	public string PredefinedVariableName { get; }
	public string DefaultValue { get; }
	public string MinValue { get; }
	public string MaxValue { get; }
	public VisibilityType ParameterVisibility { get; }
	public EditabilityType ParameterEditability { get; }
	public string DisplayName { get; }
	public string Description { get; }
	/// <summary>
	/// Children are full ParameterData instances, so the structure is recursive; an empty FList
	/// means a leaf.
	/// </summary>
	public FList<ParameterData> SubParameters { get; }
	public string? GroupDisplayName { get; }
	public string? GroupDescription { get; }
	public bool IsBitMask { get; }
	public FList<string> BitMaskChannelNames { get; }
	public int? BitMaskLength { get; }
	public string? ValidBitsInChannelVariableBitMask { get; }
	public int ChannelId { get; }

	/// <summary>
	/// Performs no validation or null checks; every argument, including nullable group and bit mask
	/// data, is stored exactly as given.
	/// </summary>
	public ParameterData(
	   string parameterName,
	   string parameterType,
	   ChannelTypeEnum parameterMode,
	   string fixVariableName,
	   string predefinedVariableName,
	   string defaultValue,
	   string minValue,
	   string maxValue,
	   VisibilityType parameterVisibility,
	   EditabilityType parameterEditability,
	   string displayName,
	   string description,
	   FList<ParameterData> subParameters,
	   string? groupDisplayName,
	   string? groupDescription,
	   bool isBitMask,
	   FList<string> bitMaskChannelNames,
	   int? bitMaskLength,
	   string? validBitsInChannelVariableBitMask,
	   int channelId)
	{
		ParameterName = parameterName;
		ParameterType = parameterType;
		ParameterMode = parameterMode;
		FixVariableName = fixVariableName;
		PredefinedVariableName = predefinedVariableName;
		DefaultValue = defaultValue;
		MinValue = minValue;
		MaxValue = maxValue;
		ParameterVisibility = parameterVisibility;
		ParameterEditability = parameterEditability;
		DisplayName = displayName;
		Description = description;
		SubParameters = subParameters;
		GroupDisplayName = groupDisplayName;
		GroupDescription = groupDescription;
		IsBitMask = isBitMask;
		BitMaskChannelNames = bitMaskChannelNames;
		BitMaskLength = bitMaskLength;
		ValidBitsInChannelVariableBitMask = validBitsInChannelVariableBitMask;
		ChannelId = channelId;
	}
}
