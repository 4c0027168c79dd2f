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
}

internal enum HistorianMessageType : ushort
{
    Unknown = 0
}
