namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>Decoded <c>HistorianClientCommonInfo</c> block describing the connecting client.</summary>
internal sealed record HistorianClientCommonInfo(
    byte FormatVersion,
    string ServerNodeName,
    string ClientNodeName,
    uint ProcessId,
    ushort HcalVersion,
    string ProcessName,
    string Proxy,
    string DataSourceId,
    System.Guid ShardId,
    uint ClientVersion,
    ulong ClientTimestamp,
    string ClientDllVersion);
