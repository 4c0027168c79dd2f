/*
 * Decodes a 16-byte buffer of eight little-endian 16-bit fields into a DateTime, returning null
 * instead of throwing when the buffer is too short or the fields don't form a valid date.
 */
using System.Buffers.Binary;

namespace DORROTEC.SPHistorianClient.Wcf;

internal static class HistorianStatusProtocol
{
    public const int SystemTimeByteCount = 16;

    public static DateTime? TryReadSystemTime(ReadOnlySpan<byte> buffer)
    {
        // Shorter buffers give null, and bytes past offset 16 are ignored.
        if (buffer.Length < SystemTimeByteCount) return null;

        var year = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(0, 2));
        var month = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(2, 2));
        // Bytes 4–5 are never read, so the day comes from offset 6.
        var day = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(6, 2));
        var hour = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(8, 2));
        var minute = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(10, 2));
        var second = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(12, 2));
        var millisecond = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(14, 2));
        try
        {
            // A value such as month 0 or 13, or day 0, makes this constructor throw, and the catch
            // turns that into null.
            return new DateTime(year, month, day, hour, minute, second, millisecond, DateTimeKind.Unspecified);
        }
        catch (ArgumentOutOfRangeException)
        {
            return null;
        }
    }
}
