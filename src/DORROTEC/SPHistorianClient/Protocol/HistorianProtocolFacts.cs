namespace DORROTEC.SPHistorianClient.Protocol;

internal static class HistorianProtocolFacts
{
    public const int DefaultTcpPort = 32568;
    /// <summary>
    /// Data query result buffers divide into fixed 544-byte rows. For example, 1088 bytes hold 2
    /// rows.
    /// </summary>
    public const int DataQueryResultRowSizeBytes = 544;
    public const int EventQueryFiltersSizeBytes = 72;

    public const string QueryTimezone = "UTC";

    /// <summary>
    /// The UTC instant a caller's time names: a Local time is converted, and an Unspecified one, as
    /// parsed or deserialized values carry, is already UTC and is only marked so.
    /// </summary>
    public static DateTime ToQueryUtc(DateTime value)
        => value.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(value, DateTimeKind.Utc) : value.ToUniversalTime();
}

internal enum HistorianMessageType : ushort
{
    Unknown = 0
}
