namespace DORROTEC.SPHistorianClient.Models;

/// <summary>
/// Describes a configured historian tag and its storage and scaling parameters.
/// </summary>
/// <remarks>
/// This model is produced from the Historian tag configuration service and includes:
/// <list type="bullet">
/// <item><description>
/// Identity, description, and engineering unit used for display and client-side labeling.
/// </description></item>
/// <item><description>
/// Scaling parameters that control raw-to-engineering unit conversion when scaling is enabled.
/// </description></item>
/// <item><description>
/// Storage configuration such as rate and retention behavior that influences how data is persisted.
/// </description></item>
/// </list>
/// </remarks>
/// <seealso cref="HistorianDataType"/>
/// <seealso cref="HistorianStorageType"/>
public sealed record HistorianTagDefinition
{
    /// <summary>
    /// Name of the tag.
    /// </summary>
    public required string TagName { get; init; }

    /// <summary>
    /// Description of the tag.
    /// </summary>
    public string? Description { get; init; }

    /// <summary>
    /// Engineering unit of the tag value.
    /// </summary>
    public string? EngineeringUnit { get; init; }

    /// <summary>
    /// Data type of the tag value.
    /// </summary>
    public HistorianDataType DataType { get; init; } = HistorianDataType.Float;

    /// <summary>
    /// Minimum engineering unit. Only used if scaling is enabled.
    /// </summary>
    public double MinEU { get; init; }

    /// <summary>
    /// Maximum engineering unit. Only used if scaling is enabled.
    /// </summary>
    public double MaxEU { get; init; } = 100;

    /// <summary>
    /// Minimum raw value. Only used if scaling is enabled.
    /// </summary>
    public double MinRaw { get; init; }

    /// <summary>
    /// Maximum raw value. Only used if scaling is enabled.
    /// </summary>
    public double MaxRaw { get; init; } = 100;

    /// <summary>
    /// Whether scaling should be applied before storing the value.
    /// </summary>
    public bool ApplyScaling { get; init; }

    /// <summary>
    /// Storage rate in milliseconds.
    /// </summary>
    public uint StorageRateMs { get; init; } = 1000;

    /// <summary>
    /// Storage strategy for this tag.
    /// </summary>
    public HistorianStorageType StorageType { get; init; } = HistorianStorageType.Cyclic;

    /// <summary>
    /// Integral divisor used when storage type is integral.
    /// </summary>
    public double IntegralDivisor { get; init; } = 1;
}
