namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>Open request carried by the Open2 and OpenConnection3 buffers.</summary>
internal sealed record HistorianOpen2Request(
    string ClientHostName,
    string ClientUserName,
    uint ProcessId,
    string ApplicationName,
    byte[] ClientIPAddress,
    byte ClientType,
    ushort ClientVersion,
    uint InterfaceMode,
    HistorianMetadataNamespace RevisionNamespace);
