namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>Decoded bytes written to OPEN3's <c>int *</c> output parameter.</summary>
/// <remarks>
/// <para>
/// <c>byte ProtocolVersion</c> | <c>uint Handle</c> | <c>Guid StorageSessionId</c> |
/// <c>long ConnectTimeFileTimeUtc</c> | optional <c>long ServerTimeFileTimeUtc</c> | rest of buffer.
/// </para>
/// </remarks>
internal sealed record HistorianNativeOpen3Output(
    byte ProtocolVersion,
    uint Handle,
    System.Guid StorageSessionId,
    long ConnectTimeFileTimeUtc,
    long? ServerTimeFileTimeUtc,
    byte[] TrailingBytes);
