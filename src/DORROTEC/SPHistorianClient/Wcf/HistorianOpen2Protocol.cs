using System.Buffers.Binary;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Builds the Open2 request buffers and reads the Open2 output and native error buffers. Every
/// request starts with its ushort version: 1 for the legacy open, 6 for the native OpenConnection3.
/// </summary>
internal static class HistorianOpen2Protocol
{
    public static byte[] SerializeLegacyVersion1(HistorianOpen2Request open)
        => Serialize(1, writer => WriteOpenRequest(writer, open));

    /// <summary>
    /// Layout: ContextKey, the credential block, the client common info, then the open request.
    /// </summary>
    public static byte[] SerializeNativeOpenConnection3Version6(
        HistorianOpen2Request open,
        HistorianClientCommonInfo commonInfo,
        Guid contextKey,
        byte[] credentialBlock)
        => Serialize(6, writer =>
        {
            writer.Write(contextKey.ToByteArray());
            writer.Write(credentialBlock);
            WriteCommonInfo(writer, commonInfo);
            WriteOpenRequest(writer, open);
        });

    /// <summary>
    /// Reads the <see cref="HistorianLegacyOpen2Output"/> data contract; null when it is missing or
    /// unreadable.
    /// </summary>
    public static HistorianLegacyOpen2Output? TryReadLegacyOpen2Output(byte[]? output)
    {
        if (output is not { Length: > 0 })
        {
            return null;
        }

        try
        {
            using var stream = new MemoryStream(output);
            return new DataContractSerializer(typeof(HistorianLegacyOpen2Output)).ReadObject(stream) as HistorianLegacyOpen2Output;
        }
        catch (Exception ex) when (ex is SerializationException or XmlException)
        {
            return null;
        }
    }

    /// <summary>
    /// The native error buffer is a type byte followed by a little-endian uint code.
    /// </summary>
    public static HistorianNativeError? TryReadNativeError(byte[]? error)
        => error is { Length: >= 5 }
            ? new HistorianNativeError(error[0], BinaryPrimitives.ReadUInt32LittleEndian(error.AsSpan(1, 4)))
            : null;

    private static byte[] Serialize(ushort version, Action<BinaryWriter> writeBody)
    {
        using MemoryStream ms = new();
        using BinaryWriter writer = new(ms, Encoding.Unicode, leaveOpen: true);
        writer.Write(version);
        writeBody(writer);
        return ms.ToArray();
    }

    private static void WriteCommonInfo(BinaryWriter writer, HistorianClientCommonInfo info)
    {
        writer.Write(info.FormatVersion);
        HistorianDataQueryProtocol.WriteHistorianString(writer, info.ServerNodeName);
        HistorianDataQueryProtocol.WriteHistorianString(writer, info.ClientNodeName);
        writer.Write(info.ProcessId);
        writer.Write(info.HcalVersion);
        HistorianDataQueryProtocol.WriteHistorianString(writer, info.ProcessName);
        HistorianDataQueryProtocol.WriteHistorianString(writer, info.Proxy);
        HistorianDataQueryProtocol.WriteHistorianString(writer, info.DataSourceId);
        writer.Write(info.ShardId.ToByteArray());
        writer.Write(info.ClientVersion);
        writer.Write(info.ClientTimestamp);
        HistorianDataQueryProtocol.WriteHistorianString(writer, info.ClientDllVersion);
    }

    private static void WriteOpenRequest(BinaryWriter writer, HistorianOpen2Request open)
    {
        HistorianDataQueryProtocol.WriteHistorianString(writer, open.ClientHostName);
        HistorianDataQueryProtocol.WriteHistorianString(writer, open.ClientUserName);
        writer.Write(open.ProcessId);
        HistorianDataQueryProtocol.WriteHistorianString(writer, open.ApplicationName);
        writer.Write((uint)open.ClientIPAddress.Length);
        writer.Write(open.ClientIPAddress);
        writer.Write(open.ClientType);
        writer.Write(open.ClientVersion);
        writer.Write(open.InterfaceMode);
        HistorianDataQueryProtocol.WriteMetadataNamespace(writer, open.RevisionNamespace);
    }

    internal readonly record struct HistorianNativeError(byte Type, uint Code);
}
