/*
 * Turns a binary event buffer into HistorianEvent objects. Parse checks a 6-byte header (u16
 * version, u32 row count) and calls TryReadRow once per row with a shared cursor that each
 * successful row moves to its end. TryReadRow reads a fixed row header, an ASCII event type and a
 * list of named, typed properties through TryReadCompactAsciiString and TryReadValue. Both of
 * those read a 3-byte field header and return the offset after the field. BuildEvent then lifts
 * well-known properties into the event's typed fields, and a malformed row ends parsing, keeping
 * the rows already read.
 */
using System.Buffers.Binary;
using System.Text;
using DORROTEC.SPHistorianClient.Models;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Decodes the native / pager row payload observed for <c>StartEventQuery</c>
/// (op 5), <c>GetNextEvents</c> (op 6), and <c>GetNextBlob</c> (op 11) on
/// <c>soapcom-bin</c> endpoints. The buffer carries version <c>9</c> and each
/// row uses row format <c>7</c>.
/// </summary>
internal static class HistorianEventRowProtocol
{
    /// <summary>Buffer version on the wire.</summary>
    public const ushort EventRowProtocolVersion = 9;

    /// <summary>Marker that starts every event row past the 6-byte buffer header.</summary>
    public const uint RowMarker = 0x0000001Eu;

    /// <summary>
    /// Must equal the u16 at offset 4 of each row; a row with any other value stops parsing.
    /// </summary>
    public const ushort RowFormatV9 = 7;

    private const int HeaderSize = 2 + 4;
    /// <summary>
    /// A row needs at least this many bytes left before its header is read, and its event type
    /// string starts right after them.
    /// </summary>
    private const int RowFixedHeaderSize = 30;

    /// <summary>
    /// The type code is the first byte of each property value; the length byte follows, and the
    /// value bytes start after a third header byte that is not read.
    /// </summary>
    private const byte ValueTypeBool = 0x02;
    private const byte ValueTypeGuid = 0x10;
    private const byte ValueTypeFiletime = 0x18;
    private const byte ValueTypeInt32 = 0x31;
    private const byte ValueTypeUtf16String = 0x43;

    public static IReadOnlyList<HistorianEvent> Parse(ReadOnlySpan<byte> buffer)
    {
        if (buffer.Length < HeaderSize)
            return [];

        var bufferVersion = BinaryPrimitives.ReadUInt16LittleEndian(buffer[..2]);
        if (bufferVersion != EventRowProtocolVersion)
            return [];

        var count = BinaryPrimitives.ReadUInt32LittleEndian(buffer[2..6]);
        if (count == 0)
            return [];

        // Caps the list capacity by how many rows the buffer could hold, so a large count field
        // cannot force a large allocation: a 66-byte buffer allows (66 - 6) / 30 = 2 rows whatever
        // count says.
        var maxRowsInBuffer = (uint)((buffer.Length - HeaderSize) / RowFixedHeaderSize);
        var rows = new List<HistorianEvent>((int)Math.Min(count, maxRowsInBuffer));
        var cursor = HeaderSize;
        // A row that fails to read stops the loop, so fewer than count rows means the rest was
        // missing or malformed.
        for (uint i = 0; i < count; i++)
        {
            if (!TryReadRow(buffer, ref cursor, out var row))
                break;
            rows.Add(row);
        }

        return rows;
    }

    private static bool TryReadRow(ReadOnlySpan<byte> buffer, ref int cursor, out HistorianEvent row)
    {
        // On failure the cursor is left unchanged and row stays null, so Parse must not use row
        // when false is returned.
        row = null!;
        if (cursor + RowFixedHeaderSize > buffer.Length)
            return false;

        if (BinaryPrimitives.ReadUInt32LittleEndian(buffer.Slice(cursor, 4)) != RowMarker)
            return false;

        var rowVersion = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(cursor + 4, 2));
        if (rowVersion != RowFormatV9)
            return false;

        // Row layout:
        // marker u32 | row_version u16 | event_time filetime | rest of the
        // 30-byte fixed header | compact-ascii eventType | u16 property_count |
        // repeated property_name compact-ascii + property_value.
        if (!TryReadFiletime(buffer.Slice(cursor + 6, 8), out var eventTimeUtc))
            return false;

        // Header bytes after the event time are not read; the type string is taken from cursor +
        // 30, and an unreadable event time already rejected the row.
        if (!TryReadCompactAsciiString(buffer, cursor + RowFixedHeaderSize, out var eventType, out var position))
            return false;
        if (position + 2 > buffer.Length)
            return false;
        var propertyCount = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(position, 2));
        position += 2;

        // Names compare case-insensitively, so "Alarm_ID" matches the "alarm_id" lookup in
        // BuildEvent; a repeated name keeps its last value.
        var properties = new Dictionary<string, object?>(propertyCount, StringComparer.OrdinalIgnoreCase);
        for (var i = 0; i < propertyCount; i++)
        {
            if (!TryReadCompactAsciiString(buffer, position, out var name, out var afterName))
                return false;
            if (!TryReadValue(buffer, afterName, out var value, out var afterValue))
                return false;
            properties[name] = value;
            position = afterValue;
        }

        row = BuildEvent(eventTimeUtc, eventType, properties);
        cursor = position;
        return true;
    }

    private static HistorianEvent BuildEvent(
        DateTime eventTimeUtc,
        string eventType,
        Dictionary<string, object?> properties)
    {
        // A property that is missing or of another type falls back: the event time for
        // receivedtime, source_object when source_processvariable is absent or not a string, and
        // finally Guid.Empty or an empty string.
        var alarmId = TryGetGuid(properties, "alarm_id") ?? Guid.Empty;
        var arrivedTimeUtc = TryGetFiletime(properties, "receivedtime") ?? eventTimeUtc;
        var sourceName = TryGetString(properties, "source_processvariable")
            ?? TryGetString(properties, "source_object")
            ?? string.Empty;
        var eventNamespace = TryGetString(properties, "namespace")
            ?? TryGetString(properties, "provider_system")
            ?? string.Empty;
        var revisionOrdinal = TryGetInt32(properties, "revisionversion");
        // A value outside 0..65535, or one that is not an Int32, becomes 0, so both 70000 and -1
        // give revision 0.
        var revisionVersion = revisionOrdinal is >= 0 and <= ushort.MaxValue
            ? unchecked((ushort)revisionOrdinal.Value)
            : (ushort)0;

        return new HistorianEvent(
            alarmId,
            eventTimeUtc,
            arrivedTimeUtc,
            eventType,
            sourceName,
            eventNamespace,
            revisionVersion,
            properties);
    }

    private static Guid? TryGetGuid(Dictionary<string, object?> properties, string key)
        => properties.TryGetValue(key, out var value) && value is Guid guid ? guid : null;

    private static DateTime? TryGetFiletime(Dictionary<string, object?> properties, string key)
        => properties.TryGetValue(key, out var value) && value is DateTime dt ? dt : null;

    private static string? TryGetString(Dictionary<string, object?> properties, string key)
        => properties.TryGetValue(key, out var value) ? value as string : null;

    private static int? TryGetInt32(Dictionary<string, object?> properties, string key)
        => properties.TryGetValue(key, out var value) && value is int i ? i : null;

    private static bool TryReadCompactAsciiString(
        ReadOnlySpan<byte> buffer,
        int offset,
        out string value,
        out int afterOffset)
    {
        value = string.Empty;
        afterOffset = offset;
        // The tag byte must be 9; the length byte at offset + 1 allows at most 255 ASCII bytes,
        // and the byte at offset + 2 is not read. For bytes 09 03 00 'a' 'b' 'c' the value is
        // "abc" and afterOffset is offset + 6.
        if (offset + 3 > buffer.Length || buffer[offset] != 9)
            return false;

        var len = buffer[offset + 1];
        var start = offset + 3;
        if (start + len > buffer.Length)
            return false;

        value = Encoding.ASCII.GetString(buffer.Slice(start, len));
        afterOffset = start + len;
        return true;
    }

    private static bool TryReadValue(
        ReadOnlySpan<byte> buffer,
        int offset,
        out object? value,
        out int afterOffset)
    {
        value = null;
        afterOffset = offset;
        if (offset + 3 > buffer.Length)
            return false;

        var valueType = buffer[offset];
        var valueLength = buffer[offset + 1];
        var valueStart = offset + 3;
        if (valueStart + valueLength > buffer.Length)
            return false;

        var valueBytes = buffer.Slice(valueStart, valueLength);
        // A known type code with an unexpected length, a FILETIME out of DateTime's range, or any
        // unknown code keeps the raw bytes as byte[], so callers must handle values that are not
        // the typed form.
        value = valueType switch
        {
            ValueTypeBool when valueLength >= 1 => valueBytes[0] != 0,
            ValueTypeGuid when valueLength == 16 => new Guid(valueBytes),
            ValueTypeFiletime when valueLength == 8 && TryReadFiletime(valueBytes, out var filetime) => filetime,
            ValueTypeInt32 when valueLength == 4 => BinaryPrimitives.ReadInt32LittleEndian(valueBytes),
            ValueTypeUtf16String when valueLength >= 2 => DecodeUtf16String(valueBytes),
            _ => valueBytes.ToArray()
        };

        // The offset advances by valueLength even when the value falls back to raw bytes, so an
        // unknown type code does not throw later fields off position.
        afterOffset = valueStart + valueLength;
        return true;
    }

    /// <summary>
    /// A FILETIME that no DateTime can hold, negative or past the year 9999 (such as the all-ones
    /// unset value), is not read.
    /// </summary>
    private static bool TryReadFiletime(ReadOnlySpan<byte> bytes, out DateTime value)
    {
        var fileTime = BinaryPrimitives.ReadInt64LittleEndian(bytes);
        var valid = fileTime >= 0 && fileTime <= DateTime.MaxValue.ToFileTimeUtc();
        value = valid ? DateTime.FromFileTimeUtc(fileTime) : default;
        return valid;
    }

    private static string DecodeUtf16String(ReadOnlySpan<byte> valueBytes)
    {
        // The first u16 is a char count, clamped to the bytes present: with valueLength 8 and a
        // count of 5, 10 bytes are asked for but only 6 remain, giving 3 chars.
        var byteCount = checked(BinaryPrimitives.ReadUInt16LittleEndian(valueBytes[..2]) * sizeof(char));
        if (byteCount > valueBytes.Length - 2)
            byteCount = valueBytes.Length - 2;
        return Encoding.Unicode.GetString(valueBytes.Slice(2, byteCount));
    }
}
