/*
 * Builds the binary request body for a native historian event query over a UTC time window, then
 * wraps it with a lowercase hex SHA-256 of its bytes in a named attempt record.
 * CreateStartEventQueryAttempts returns the one attempt made by CreateNativeEmptyFilterAttempt.
 * That method writes fields little-endian through a BinaryWriter in a fixed order, because the
 * receiver reads them by position. Strings take two forms: length-prefixed UTF-16, and a masked
 * form written only inside the metadata namespace.
 */
using System.Text;
using System.Security.Cryptography;
using DORROTEC.SPHistorianClient.Protocol;

namespace DORROTEC.SPHistorianClient.Wcf;

internal static class HistorianEventQueryProtocol
{
    public const ushort QueryRequestTypeEvent = 3;

    /// <summary>
    /// Returns a one-element list; eventCount and both times go into the request unchanged, with no
    /// check that startUtc precedes endUtc.
    /// </summary>
    public static IReadOnlyList<HistorianEventQueryAttempt> CreateStartEventQueryAttempts(
        DateTime startUtc,
        DateTime endUtc,
        uint eventCount)
    {
        // Historian's EventBuffersManager compares the supplied ASCII event-type
        // string against loaded namespace/provider/type buffers. Caller event
        // pagination must not guess a type such as "HISTORY_DATA"; leaving it
        // empty asks the native call for all events in the window.
        return
        [
            CreateNativeEmptyFilterAttempt(startUtc, endUtc, eventCount)
        ];
    }

    private static HistorianEventQueryAttempt CreateNativeEmptyFilterAttempt(
        DateTime startUtc,
        DateTime endUtc,
        uint eventCount)
    {
        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream, Encoding.Unicode, leaveOpen: true);

        // Version-5 request with an empty native filter list, the UTC time zone
        // and an empty metadata namespace.
        writer.Write((ushort)5);
        // Each time becomes an 8-byte Int64 of 100-ns ticks since 1601; ToFileTimeUtc throws for a
        // time earlier than 1601.
        writer.Write(startUtc.ToFileTimeUtc());
        writer.Write(endUtc.ToFileTimeUtc());
        writer.Write(eventCount);
        writer.Write((uint)0);
        writer.Write((ushort)0);
        writer.Write((ushort)1);
        WriteNativeEmptyFilterBlock(writer);
        writer.Write((uint)65536);
        // Everything before the time zone string is fixed-size: 2 + 8 + 8 + 4 + 4 + 2 + 2 + 7 + 4
        // = 41 bytes, so the string always starts at offset 41.
        WriteHistorianString(writer, HistorianProtocolFacts.QueryTimezone);
        // The namespace adds 10 bytes (a byte of 1 plus three 3-byte empty masked strings), and a
        // 4-byte zero ends the request.
        WriteMetadataNamespace(writer);
        writer.Write((uint)0);

        // The hash covers exactly these returned bytes, so attempts with equal RequestSha256
        // values carry identical requests.
        var requestBuffer = stream.ToArray();
        return new HistorianEventQueryAttempt(
            Name: "native-empty-filter-version5",
            Version: 5,
            RequestBuffer: requestBuffer,
            RequestSha256: Convert.ToHexString(SHA256.HashData(requestBuffer)).ToLowerInvariant());
    }

    private static HistorianEventQueryAttempt CreateAttempt(
        string shape,
        ushort version,
        DateTime startUtc,
        DateTime endUtc,
        uint eventCount,
        Action<BinaryWriter> writeFilters,
        bool writeTimeZoneBeforeFilter)
    {
        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream, Encoding.Unicode, leaveOpen: true);

        writer.Write(version);
        writer.Write(startUtc.ToFileTimeUtc());
        writer.Write(endUtc.ToFileTimeUtc());
        writer.Write(eventCount);
        writer.Write((uint)0);
        writer.Write((ushort)0);
        writer.Write((ushort)1);
        if (writeTimeZoneBeforeFilter)
        {
            WriteHistorianString(writer, HistorianProtocolFacts.QueryTimezone);
            writeFilters(writer);
        }
        else
        {
            writeFilters(writer);
            WriteHistorianString(writer, HistorianProtocolFacts.QueryTimezone);
        }

        var requestBuffer = stream.ToArray();
        return new HistorianEventQueryAttempt(
            Name: $"{shape}-version{version}",
            Version: version,
            RequestBuffer: requestBuffer,
            RequestSha256: Convert.ToHexString(SHA256.HashData(requestBuffer)).ToLowerInvariant());
    }

    private static void WriteFilterBlockV1(BinaryWriter writer)
    {
        writer.Write((ushort)1);
        writer.Write((byte)0);
        writer.Write(0L);
        writer.Write(Guid.Empty.ToByteArray());
        writer.Write((uint)0);
    }

    private static void WriteNativeEmptyFilterBlock(BinaryWriter writer)
    {
        // Empty-filter input:
        // filter list count, 32-bit par1, byte par2.
        writer.Write((ushort)0);
        writer.Write((uint)0);
        writer.Write((byte)0);
    }

    private static void WriteMetadataNamespace(BinaryWriter writer)
    {
        // The V5 metadata namespace object is wrapped in a scrambled
        // HPAPIMetaDataNamespace carrier. Three empty wrapped strings establish
        // the column/filter/object namespace container without selecting an
        // event type.
        writer.Write((byte)1);
        WriteScrambledHistorianString(writer, string.Empty);
        WriteScrambledHistorianString(writer, string.Empty);
        WriteScrambledHistorianString(writer, string.Empty);
    }

    /// <summary>
    /// Writes a u16 mask, a byte of 1, a length byte, then each char XORed with the mask. The mask
    /// is one more than the highest char code, and at least 1: for "AB" (65, 66) it becomes 67 and
    /// the chars go out as 2 and 1. An empty string is written as mask 1 and a 0 byte, three bytes
    /// in all. A char of 0xFFFF makes the checked add throw OverflowException.
    /// </summary>
    private static void WriteScrambledHistorianString(BinaryWriter writer, string value)
    {
        if (value.Length == 0)
        {
            writer.Write((ushort)1);
            writer.Write((byte)0);
            return;
        }

        ushort mask = 1;
        foreach (var c in value)
        {
            if (c >= mask)
                mask = checked((ushort)(c + 1));
        }

        writer.Write(mask);
        writer.Write((byte)1);
        writer.Write((byte)value.Length);
        foreach (var c in value)
            writer.Write((ushort)(c ^ mask));
    }

    private static void WriteFilterBlockContinuationOnly(BinaryWriter writer)
    {
        writer.Write((byte)0);
        writer.Write(0L);
        writer.Write(Guid.Empty.ToByteArray());
        writer.Write((uint)0);
    }

    private static void WriteFilterBlockCountOnly(BinaryWriter writer)
    {
        writer.Write((uint)0);
    }

    /// <summary>
    /// Writes a u32 count of UTF-16 code units, then the UTF-16LE bytes; a 3-char string takes 4 +
    /// 6 = 10 bytes, and an empty one only the 4-byte zero.
    /// </summary>
    private static void WriteHistorianString(BinaryWriter writer, string value)
    {
        writer.Write((uint)value.Length);
        if (value.Length > 0)
            writer.Write(Encoding.Unicode.GetBytes(value));
    }
}

internal sealed record HistorianEventQueryAttempt(
    string Name,
    ushort Version,
    byte[] RequestBuffer,
    string RequestSha256);
