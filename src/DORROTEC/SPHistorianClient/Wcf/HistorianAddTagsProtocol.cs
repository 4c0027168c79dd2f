/*
 * Builds the binary CTagMetadata record for the built-in CM_EVENT tag as one byte array. It writes
 * a fixed header, the tag id, two compact one-byte-per-character strings, fixed byte runs, the
 * creation time and the event type id, all little-endian.
 */
using System.Net.Sockets;

namespace DORROTEC.SPHistorianClient.Wcf;

internal static class HistorianAddTagsProtocol
{
    /// <summary>
    /// Tag id of the built-in CM_EVENT tag.
    /// </summary>
    public static readonly Guid CmEventTagId =
        new("353b8145-5df0-4d46-a253-871aef49b321");

    public static readonly Guid CommonEllelixEventTypeId =
        new("5f59ae42-3bb6-4760-91a5-ab0be01f9f02");

    public static byte[] SerializeCmEventCTagMetadata(DateTime createdUtc)
    {
        using MemoryStream ms = new();
        using BinaryWriter writer = new(ms, System.Text.Encoding.Unicode, leaveOpen: true);

        writer.Write((byte)3);
        writer.Write((ushort)134);
        writer.Write((byte)5); // CTagMetadata

        // Guid.ToByteArray yields 16 bytes with its first three groups in little-endian order.
        writer.Write(CmEventTagId.ToByteArray());
        WriteCompressedHistorianString(writer, "CM_EVENT");
        WriteCompressedHistorianString(writer, "AnE Event");

        writer.Write(new byte[] { 2, 2, 1, 0, 0, 0, 1 });
        writer.Write(0U);
        // ToUniversalTime treats an Unspecified kind as local time before the value is written as
        // an 8-byte FILETIME.
        writer.Write(createdUtc.ToUniversalTime().ToFileTimeUtc());
        writer.Write(CommonEllelixEventTypeId.ToByteArray());
        writer.Write(new byte[] { 47, 39, 1, 1, 1 });

        return ms.ToArray();
    }

    /// <summary>
    /// A non-empty string takes three header bytes, then one byte per character, each with a code
    /// of at most 255. For example, "CM_EVENT" becomes 9, 8, 0 and eight character bytes, 11 bytes
    /// in all.
    /// </summary>
    private static void WriteCompressedHistorianString(BinaryWriter writer, string value)
    {
        if (value.Length == 0)
        {
            writer.Write((byte)0);
            return;
        }

        if (value.Length > byte.MaxValue)
        {
            throw new ArgumentOutOfRangeException(nameof(value), "Compact CTagMetadata strings only support short ASCII payloads.");
        }

        writer.Write((byte)9);
        writer.Write((byte)value.Length);
        writer.Write((byte)0);

        foreach (char c in value)
        {
            if (c > byte.MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(value), "Compact CTagMetadata strings only support ASCII characters.");
            }

            writer.Write((byte)c);
        }
    }
}
