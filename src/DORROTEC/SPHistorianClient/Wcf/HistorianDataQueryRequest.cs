using System;
using System.Collections.Generic;
using DORROTEC.SPHistorianClient.Protocol;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Represents a data query to the historian.
/// </summary>
/// <param name="TagNames">
/// Tag names to query.
/// </param>
/// <param name="StartUtc">
/// UTC start time for the query range.
/// </param>
/// <param name="EndUtc">
/// UTC end time for the query range.
/// </param>
/// <param name="MaxStates">
/// Maximum number of states per query package.
/// </param>
/// <param name="BatchSize">
/// Batch size used for result retrieval.
/// </param>
/// <param name="Option">
/// Query option flags string.
/// </param>
internal sealed record HistorianDataQueryRequest(
    IReadOnlyList<string> TagNames,
    DateTime StartUtc,
    DateTime EndUtc,
    ushort MaxStates,
    uint BatchSize,
    string Option)
{
    /// <summary>
    /// Gets or initializes the query mode.
    /// </summary>
    public uint QueryType { get; init; } = 2;

    /// <summary>
    /// Gets or initializes the result shape/format.
    /// </summary>
    public uint QueryFormat { get; init; }

    /// <summary>
    /// Gets or initializes the aggregate function type.
    /// </summary>
    public uint SummaryType { get; init; }

    /// <summary>
    /// Gets or initializes the resolution interval.
    /// </summary>
    public TimeSpan Resolution { get; init; } = TimeSpan.Zero;

    /// <summary>
    /// Gets or initializes the value deadband.
    /// </summary>
    public float ValueDeadband { get; init; }

    /// <summary>
    /// Gets or initializes the time deadband.
    /// </summary>
    public uint TimeDeadband { get; init; }

    /// <summary>
    /// Gets or initializes the time zone identifier.
    /// </summary>
    public string TimeZone { get; init; } = HistorianProtocolFacts.QueryTimezone;

    /// <summary>
    /// Gets or initializes the version type.
    /// </summary>
    public uint VersionType { get; init; } = 1;

    /// <summary>
    /// Gets or initializes the result buffer size.
    /// </summary>
    public uint ResultBufferSize { get; init; } = 65536;

    /// <summary>
    /// Gets or initializes the interpolation type.
    /// </summary>
    public ushort InterpolationType { get; init; } = 255;

    /// <summary>
    /// Gets or initializes the timestamp rule.
    /// </summary>
    public ushort TimestampRule { get; init; } = 1;

    /// <summary>
    /// Gets or initializes the quality rule.
    /// </summary>
    public ushort QualityRule { get; init; }

    /// <summary>
    /// Gets or initializes the column selector flags.
    /// </summary>
    public ulong ColumnSelectorFlags { get; init; } = 142395346223871;

    /// <summary>
    /// Gets or initializes the tag filter expression.
    /// </summary>
    public string Filter { get; init; } = "NoFilter";

    /// <summary>
    /// Gets or initializes the value selector type.
    /// </summary>
    public uint ValueSelector { get; init; } = 1;

    /// <summary>
    /// Gets or initializes the aggregation type.
    /// </summary>
    public uint AggregationType { get; init; } = 3;

    /// <summary>
    /// Gets or initializes the metadata namespace.
    /// </summary>
    public HistorianMetadataNamespace MetadataNamespace { get; init; } = HistorianMetadataNamespace.Empty;

    /// <summary>
    /// Gets or initializes the client version marker.
    /// </summary>
    public ushort ClientVersion { get; init; } = 9;

    /// <summary>
    /// Gets or initializes the number of rows to skip.
    /// </summary>
    public uint SkipRows { get; init; }

    /// <summary>
    /// Gets or initializes the reserved value after skip rows.
    /// </summary>
    public uint ReservedAfterSkipRows { get; init; }

    /// <summary>
    /// Gets or initializes the redundant MDS endpoint set.
    /// </summary>
    public HistorianRedundantEndpoint MdsEndpoint { get; init; } = HistorianRedundantEndpoint.Empty;

    /// <summary>
    /// Gets or initializes the redundant storage endpoint set.
    /// </summary>
    public HistorianRedundantEndpoint StorageEndpoint { get; init; } = HistorianRedundantEndpoint.Empty;

    /// <summary>
    /// Gets or initializes optional slice-by tag names.
    /// </summary>
    public IReadOnlyList<string> SliceByTagNames { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Gets or initializes query timeout in milliseconds.
    /// </summary>
    public uint TimeoutQueryProcessingMilliseconds { get; init; }

    /// <summary>
    /// Gets or initializes query memory budget in MB.
    /// </summary>
    public uint MaxQueryMemoryConsumptionInMb { get; init; }
}
