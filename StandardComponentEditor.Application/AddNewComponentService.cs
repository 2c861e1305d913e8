/*
 * Creates a new component with its parameters from editor data, then asks the serializer to write
 * them to a JSON file. Add sends CreateComponent first. It then expands each ParameterData into
 * one or more domain parameters and sends a CreateParameter for each. Last, it sends Serialize and
 * returns the file path. Each ParameterData expands as its sub-parameters followed by the
 * parameter itself, which lists their ids as children. Bitmask data instead becomes one BOOL
 * parameter per channel name plus a parent. A mode other than Input, Output or Switchable yields
 * an "@I"/"@O" pair. Every send is awaited in turn.
 */
namespace StandardComponentEditor.Application;

using AgentModel;
using AgentModel.Contract;

using BoundaryObjects;

using Domain.Parameter;

using FunctionalProgramming;

using Messages;
using Messages.ComponentRepository;
using Messages.ParameterRepository;

using Properties;

public sealed class AddNewComponentService : IAddNewComponentService
{
    private readonly IRepositoryAgent<Domain.Parameter.Parameter> _parameterRepository;

    private readonly IParameterValueConverter _parameterValueConverter;

    /// <summary>
    /// Agent bound under the ParameterSerializer constraint. It receives the Serialize request once
    /// all parameters have been sent.
    /// </summary>
    private readonly IAgent _parameterSerializer;
    private readonly IRepositoryAgent<Domain.Component.Component> _componentRepository;

    public AddNewComponentService(
        IRepositoryAgent<Domain.Parameter.Parameter> parameterRepository,
        IParameterValueConverter parameterValueConverter,
        [InjectAgent(InjectingAgentType.ParameterSerializer)] IAgent parameterSerializer,
        IRepositoryAgent<Domain.Component.Component> componentRepository)
    {
        _parameterRepository = parameterRepository;
        _parameterValueConverter = parameterValueConverter;
        _parameterSerializer = parameterSerializer;
        _componentRepository = componentRepository;
    }

    public async Task<string> Add(
        Guid componentUId,
        string componentPath,
        string componentName,
        FList<ParameterData> parameterData)
    {
        // With componentPath "lib" and componentName "Pump", this gives "lib", the platform
        // separator and "Pump.json". Every created parameter stores this path.
        string filePath = Path.Combine(componentPath, componentName + Constants.FileExtension);

        // The component is created before any of its parameters are sent.
        await _componentRepository.Send(
            new CreateComponent(
                new Domain.Component.Component(componentUId, componentName)));
        // SelectMany is lazy, so each item is expanded, and its validation run, only when the loop
        // reaches it. If an item throws, the component and the parameters of earlier items have
        // already been sent.
        foreach (var item in parameterData.SelectMany(
                     item => this.InitializeParameter(componentUId, item, filePath)))
        {
            await this._parameterRepository.Send(
                new CreateParameter(
                    item));
        }

        // Sent only after every CreateParameter send has been awaited.
        await this._parameterSerializer.Send(
            new Serialize(componentUId, filePath));
        return filePath;
    }

    /// <summary>
    /// Returns the sub-parameters first, then the parameter or parameters built from the data. Only
    /// the first of those carries uniqueId and the sub-parameter ids as children.
    /// </summary>
    private IEnumerable<Domain.Parameter.Parameter> InitializeParameter(
        Guid componentGuid,
        ParameterData data,
        string filePath)
    {
        var uniqueId = Guid.NewGuid();
        // ToArray fixes the sub-parameters and their fresh Guids once. The same objects are then
        // both returned and referenced as children. A lazy sequence enumerated twice would draw
        // new ids and break the child links.
        var subParameters = InitializeSubParameters(componentGuid, data, filePath).ToArray();

        if (!data.IsBitMask)
        {
            // Sub-parameters come before their parent, so they are sent first. Every sub-parameter
            // entry counts as a child, including both halves of an "@I"/"@O" pair.
            return subParameters
                .Concat(CreateParameters(
                    componentGuid,
                    uniqueId,
                    data,
                    subParameters.Select(sp => sp.UniqueId),
                    filePath));
        }
        else
        {
            // Bitmask data is expanded from its channel names by a separate path.
            return CreateParametersFromBitMask(componentGuid, uniqueId, data, filePath);
        }
    }

    /// <summary>
    /// Each sub-parameter gets a fresh id and no children, so nesting is one level deep. Null
    /// SubParameters yields an empty sequence.
    /// </summary>
    private IEnumerable<Domain.Parameter.Parameter> InitializeSubParameters(
        Guid componentGuid, ParameterData data, string filePath)
    {
        return data.SubParameters == null
            ? Array.Empty<Domain.Parameter.Parameter>()
            : data.SubParameters.SelectMany(
                subChannelData =>
                    CreateParameters(
                        componentGuid,
                        Guid.NewGuid(),
                        subChannelData,
                        Array.Empty<Guid>(),
                        filePath));
    }

    private static IEnumerable<Domain.Parameter.Parameter> CreateParametersFromBitMask(
        Guid componentGuid, Guid uniqueId, ParameterData data, string filePath)
    {
        // A null ParameterType throws before any parameter is built.
        var type = ParameterTypeFactory.GetType(data.ParameterType
                                                ?? throw new InvalidOperationException());

        // With a valid-bits string, only '1' characters count: "00001111" gives 4. Without one,
        // every bit of the type, SizeOf, is available.
        var availableBits = data.ValidBitsInChannelVariableBitMask != null
            ? (uint)data.ValidBitsInChannelVariableBitMask.Count(c => c == '1')
            : type.SizeOf();

        // There must be exactly one channel name per available bit. Null names give a null count,
        // which never equals the bit count, so that case throws too.
        if (availableBits != data.BitMaskChannelNames?.Count())
        {
            throw new InvalidOperationException(
                string.Format(
                    Resources.InvalidBitmaskChannelNames,
                    data.BitMaskChannelNames));
        }

        var typeSize = type.SizeOf();
        // The type size must equal the declared mask length: a type with SizeOf 8 and
        // BitMaskLength 16 throws.
        if (typeSize != data.BitMaskLength)
        {
            throw new InvalidOperationException(
                string.Format(
                    Resources.MismatchOfTypeAndBitmask,
                    typeSize,
                    data.BitMaskLength));
        }

        // Builds one parameter sharing the component id, file path, visibility, editability and
        // mode of the data. Default, min and max are passed through unconverted, and the value
        // starts empty.
        Domain.Parameter.Parameter CreateParameter(
            Guid uniqueGuid,
            string name,
            BaseParameterType parameterType,
            string displayName,
            string description,
            IEnumerable<Guid> children,
            bool isBitmask) =>
            new Domain.Parameter.Parameter(
                    uniqueGuid,
                    componentGuid,
                    name,
                    data.ParameterVisibility,
                    data.ParameterEditability,
                    new ChannelType(data.ParameterMode),
                    parameterType,
                    ParameterValue.AsEmpty(),
                    filePath,
                    data.ChannelId,
                    displayName,
                    data.DefaultValue,
                    data.MinValue,
                    data.MaxValue,
                    description,
                    data.GroupDisplayName,
                    data.GroupDescription,
                    null)
                {
                    Children = children.ToArray(),
                    IsBitMask = isBitmask
                };

        // Each channel name becomes a BOOL parameter whose name doubles as its display name, with
        // an empty description and no children.
        Domain.Parameter.Parameter bitMaskBit(string name) =>
            CreateParameter(
                Guid.NewGuid(),
                name,
                ParameterTypeFactory.GetType("BOOL"),
                name,
                string.Empty,
                Array.Empty<Guid>(),
                isBitmask: false);

        // Materialized so that the ids the parent lists as children are the ones actually
        // returned.
        var bitMaskBits = data.BitMaskChannelNames.Select(bitMaskBit)
            .ToArray();

        // The parent keeps the caller's uniqueId, is flagged as a bitmask and lists the bit ids in
        // channel-name order.
        var param = CreateParameter(
            uniqueId,
            data.ParameterName,
            type,
            data.DisplayName,
            data.Description,
            bitMaskBits.Select(sp => sp.UniqueId),
            isBitmask: true);

        // Bits precede the parent: three channel names give four parameters.
        return bitMaskBits.Append(param);
    }

    private IEnumerable<Domain.Parameter.Parameter> CreateParameters(
        Guid componentGuid,
        Guid uniqueId,
        ParameterData data,
        IEnumerable<Guid> children,
        string filePath)
    {
        var type = ParameterTypeFactory.GetType(data.ParameterType
                                                ?? throw new InvalidOperationException());

        // Captured by the local function below. The conversions further down assign them before
        // CreateParameter is called in the switch, so the built parameters get the converted
        // bounds.
        object? minValue = null;
        object? maxValue = null;

        // Switchable mode is stored as a SwitchableChannelType starting at Input. The initial
        // value comes from the fixed or predefined variable name.
        Domain.Parameter.Parameter CreateParameter(
            Guid id,
            string name,
            ChannelTypeEnum channelType,
            IEnumerable<Guid> childrenParameters) =>
            new Domain.Parameter.Parameter(
                    id,
                    componentGuid,
                    name,
                    data.ParameterVisibility,
                    data.ParameterEditability,
                    channelType == ChannelTypeEnum.Switchable
                        ? new SwitchableChannelType(ChannelTypeEnum.Input)
                        : new ChannelType(channelType),
                    type,
                    BaseParameterValue.Init(
                        data.FixVariableName,
                        data.PredefinedVariableName),
                    filePath,
                    data.ChannelId,
                    data.DisplayName,
                    data.DefaultValue,
                    minValue,
                    maxValue,
                    data.Description,
                    data.GroupDisplayName,
                    data.GroupDescription,
                    data.PredefinedVariableName)
                {
                    Children = childrenParameters.ToArray()
                };

        // && binds tighter than ||, so this throws when either bound is present but cannot be
        // converted to the type's MappedType. An absent bound stays null.
        if (data.MinValue != null
               && !_parameterValueConverter.TryConvertFrom(
                   data.MinValue,
                   type.MappedType,
                   out minValue)
           || data.MaxValue != null
               && !_parameterValueConverter.TryConvertFrom(
                   data.MaxValue,
                   type.MappedType,
                   out maxValue))
        {
            throw new InvalidOperationException();
        }

        // A fixed variable name and a predefined variable name may not both be set.
        if (data.FixVariableName != null
            && data.PredefinedVariableName != null)
        {
            throw new InvalidOperationException();
        }

        // Input, Output and Switchable give one parameter with the caller's id and children. Any
        // other mode gives, for "Speed", an input "Speed@I" holding the id and children, and an
        // output "Speed@O" with a new id and no children.
        return data.ParameterMode switch
        {
            ChannelTypeEnum.Input or ChannelTypeEnum.Output or ChannelTypeEnum.Switchable => new[]
            {
                CreateParameter(uniqueId, data.ParameterName, data.ParameterMode, children),
            },
            _ => new[]
            {
                CreateParameter(
                    uniqueId,
                    $"{data.ParameterName}@I",
                    ChannelTypeEnum.Input,
                    children),
                CreateParameter(
                    Guid.NewGuid(),
                    $"{data.ParameterName}@O",
                    ChannelTypeEnum.Output,
                    Array.Empty<Guid>()),
            },
        };
    }
}
