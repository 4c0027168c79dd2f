/*
 * Converts between data query objects and the Historian's binary wire layout.
 * SerializeFullHistoryRequest writes a request as a fixed sequence of little-endian fields, using
 * helpers for length-prefixed UTF-16 strings, vectors, endpoint lists and XOR-masked strings. The
 * two GetNextQueryResultBuffer parsers share one row layout and read whether more data follows
 * from a separate error terminal. They return false on a malformed buffer and leave rows empty in
 * that case.
 */
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;
using DORROTEC.SPHistorianClient.Models;

namespace DORROTEC.SPHistorianClient.Wcf;

internal static class HistorianDataQueryProtocol
{
    public const ushort QueryRequestTypeData = 1;

    private const ushort GetNextResultBufferVersion = 9;
    private const int GetNextResultBufferHeaderSize = sizeof(ushort) + sizeof(uint);
    private const int GetNextResultRowFixedTailSize = 75;
    private const byte TerminalErrorType = 4;
    private const uint TerminalErrorCodeNoMoreData = 30;

    public static bool TryParseGetNextQueryResultBufferRows(
        ReadOnlySpan<byte> result,
        ReadOnlySpan<byte> errorTerminal,
        out IReadOnlyList<HistorianSample> rows,
        out bool hasMoreData)
    {
        rows = [];
        // Set before any length check, so hasMoreData is valid even when the method returns false
        // or the buffer is empty.
        hasMoreData = !IsTerminalNoMoreData(errorTerminal);
        if (result.Length == 0)
        {
            // An empty result buffer is a valid page with no rows; hasMoreData alone tells the
            // caller whether to ask again.
            return true;
        }
        if (result.Length < GetNextResultBufferHeaderSize)
        {
            return false;
        }

        ushort version = BinaryPrimitives.ReadUInt16LittleEndian(result[..sizeof(ushort)]);
        if (version != GetNextResultBufferVersion)
        {
            return false;
        }

        uint rowCount = BinaryPrimitives.ReadUInt32LittleEndian(
            result.Slice(sizeof(ushort), sizeof(uint)));
        int offset = GetNextResultBufferHeaderSize;
        List<HistorianSample> parsedRows = new(checked((int)rowCount));

        for (uint i = 0; i < rowCount; i++)
        {
            // The eight-byte row prefix must be present before the name length in its second int
            // can be read.
            if (offset + (2 * sizeof(int)) > result.Length)
            {
                return false;
            }

            // The name length is counted in UTF-16 characters and doubled to get bytes; the
            // checked context turns an oversized count into an OverflowException instead of a
            // false return.
            int internalNameByteCount = checked((int)(BinaryPrimitives.ReadUInt32LittleEndian(
                    result.Slice(offset + sizeof(int), sizeof(uint))) * sizeof(char)));
            // For example, a 4-character name gives 8 name bytes, so the row is 8 + 8 + 75 = 91
            // bytes and the next row starts 91 bytes later.
            int rowByteCount = checked((2 * sizeof(int)) + internalNameByteCount + GetNextResultRowFixedTailSize);
            if (offset + rowByteCount > result.Length)
            {
                return false;
            }

            ReadOnlySpan<byte> row = result.Slice(offset, rowByteCount);
            string internalName = Encoding.Unicode.GetString(
                row.Slice(2 * sizeof(int), internalNameByteCount));
            // After the name, an int is skipped, then come FILETIME ticks, three uints and two
            // doubles. For a 4-character name, ticks sit at 20, quality at 28, value state at 32,
            // extended state at 36 and the doubles at 40 and 48.
            int timestampOffset = (2 * sizeof(int)) + internalNameByteCount;
            long timeTicks = BinaryPrimitives.ReadInt64LittleEndian(
                row.Slice(timestampOffset + sizeof(int), sizeof(long)));
            uint quality = BinaryPrimitives.ReadUInt32LittleEndian(
                row.Slice(timestampOffset + sizeof(int) + sizeof(long), sizeof(uint)));
            uint valueState = BinaryPrimitives.ReadUInt32LittleEndian(
                row.Slice(timestampOffset + sizeof(int) + sizeof(long) + sizeof(uint), sizeof(uint)));
            uint extendedValueState = BinaryPrimitives.ReadUInt32LittleEndian(
                row.Slice(timestampOffset + sizeof(int) + sizeof(long) + (2 * sizeof(uint)), sizeof(uint)));
            double doubleValue = BinaryPrimitives.ReadDoubleLittleEndian(
                row.Slice(timestampOffset + sizeof(int) + sizeof(long) + (3 * sizeof(uint)), sizeof(double)));
            double wideValue = BinaryPrimitives.ReadDoubleLittleEndian(
                row.Slice(timestampOffset + sizeof(int) + sizeof(long) + (3 * sizeof(uint)) + sizeof(double), sizeof(double)));

            // Quality and extended value state are narrowed with checked casts, so a value above
            // 65535 throws OverflowException; FromFileTimeUtc throws for negative or out-of-range
            // ticks.
            parsedRows.Add(new HistorianSample(
                internalName,
                DateTime.FromFileTimeUtc(timeTicks),
                doubleValue,
                StringValue: null,
                checked((ushort)quality),
                valueState,
                checked((ushort)extendedValueState),
                wideValue));

            offset += rowByteCount;
        }

        rows = parsedRows;
        return true;
    }

    /// <summary>
    /// Parses the same buffer and row layout as the raw parser but keeps only the first double and
    /// also reads an end timestamp. Mode and resolution are not on the wire and are copied from the
    /// arguments into every row.
    /// </summary>
    public static bool TryParseGetNextQueryResultBufferAggregateRows(
        ReadOnlySpan<byte> result,
        ReadOnlySpan<byte> errorTerminal,
        RetrievalMode mode,
        TimeSpan resolution,
        out IReadOnlyList<HistorianAggregateSample> rows,
        out bool hasMoreData)
    {
        rows = [];
        hasMoreData = !IsTerminalNoMoreData(errorTerminal);
        if (result.Length == 0)
        {
            return true;
        }
        if (result.Length < GetNextResultBufferHeaderSize)
        {
            return false;
        }

        ushort version = BinaryPrimitives.ReadUInt16LittleEndian(result[..sizeof(ushort)]);
        if (version != GetNextResultBufferVersion)
        {
            return false;
        }

        uint rowCount = BinaryPrimitives.ReadUInt32LittleEndian(
            result.Slice(sizeof(ushort), sizeof(uint)));
        int offset = GetNextResultBufferHeaderSize;
        List<HistorianAggregateSample> parsedRows = new(checked((int)rowCount));

        for (uint i = 0; i < rowCount; i++)
        {
            if (offset + (2 * sizeof(int)) > result.Length)
            {
                return false;
            }

            int internalNameByteCount = checked((int)(BinaryPrimitives.ReadUInt32LittleEndian(
                    result.Slice(offset + sizeof(int), sizeof(uint))) * sizeof(char)));
            int rowByteCount = checked((2 * sizeof(int)) + internalNameByteCount + GetNextResultRowFixedTailSize);
            if (offset + rowByteCount > result.Length)
            {
                return false;
            }

            ReadOnlySpan<byte> row = result.Slice(offset, rowByteCount);
            string internalName = Encoding.Unicode.GetString(
                row.Slice(2 * sizeof(int), internalNameByteCount));
            int timestampOffset = (2 * sizeof(int)) + internalNameByteCount;
            long timeTicks = BinaryPrimitives.ReadInt64LittleEndian(
                row.Slice(timestampOffset + sizeof(int), sizeof(long)));
            uint quality = BinaryPrimitives.ReadUInt32LittleEndian(
                row.Slice(timestampOffset + sizeof(int) + sizeof(long), sizeof(uint)));
            uint valueState = BinaryPrimitives.ReadUInt32LittleEndian(
                row.Slice(timestampOffset + sizeof(int) + sizeof(long) + sizeof(uint), sizeof(uint)));
            uint extendedValueState = BinaryPrimitives.ReadUInt32LittleEndian(
                row.Slice(timestampOffset + sizeof(int) + sizeof(long) + (2 * sizeof(uint)), sizeof(uint)));
            double doubleValue = BinaryPrimitives.ReadDoubleLittleEndian(
                row.Slice(timestampOffset + sizeof(int) + sizeof(long) + (3 * sizeof(uint)), sizeof(double)));
            // End ticks sit 43 bytes after the name: past the skipped int, start ticks, three
            // uints, two doubles and three more bytes. With a 4-character name that is bytes 59 to
            // 66 of the 91-byte row.
            long endTimeTicks = BinaryPrimitives.ReadInt64LittleEndian(
                row.Slice(timestampOffset + sizeof(int) + sizeof(long) + (3 * sizeof(uint)) + (2 * sizeof(double)) + 3, sizeof(long)));

            parsedRows.Add(new HistorianAggregateSample(
                internalName,
                DateTime.FromFileTimeUtc(endTimeTicks),
                DateTime.FromFileTimeUtc(timeTicks),
                doubleValue,
                checked((ushort)quality),
                valueState,
                checked((ushort)extendedValueState),
                mode,
                resolution));

            offset += rowByteCount;
        }

        rows = parsedRows;
        return true;
    }

    /// <summary>
    /// Only a terminal of exactly five bytes, with type byte 4 and little-endian code 30, means no
    /// more data. An empty or differently shaped terminal returns false, which the parsers report
    /// as more data available.
    /// </summary>
    internal static bool IsTerminalNoMoreData(ReadOnlySpan<byte> errorTerminal)
    {
        if (errorTerminal.Length != 1 + sizeof(uint) || errorTerminal[0] != TerminalErrorType)
        {
            return false;
        }

        uint errorCode = BinaryPrimitives.ReadUInt32LittleEndian(errorTerminal[1..]);
        return errorCode == TerminalErrorCodeNoMoreData;
    }

    public static byte[] SerializeFullHistoryRequest(HistorianDataQueryRequest request)
    {
        using MemoryStream ms = new();
        using BinaryWriter writer = new(ms, Encoding.Unicode, leaveOpen: true);

        // An Option of exactly "NoOption" (ordinal) selects the layout whose first ushort is 3 and
        // omits the option string; any other value selects 9 and writes the option after the
        // flags.
        bool historianNoOption = string.Equals(request.Option, "NoOption", StringComparison.Ordinal);
        writer.Write(historianNoOption ? (ushort)3 : (ushort)9);
        writer.Write(request.QueryType);
        writer.Write(request.QueryFormat);
        writer.Write(request.SummaryType);
        writer.Write(request.StartUtc.ToFileTimeUtc());
        writer.Write(request.EndUtc.ToFileTimeUtc());
        // Resolution is written twice: here as its tick count in a double, later as ticks times
        // 10,000 in a long. One second gives 10,000,000.0 here and 100,000,000,000 later.
        writer.Write((double)request.Resolution.Ticks);
        writer.Write(request.ValueDeadband);
        writer.Write(request.TimeDeadband);
        WriteHistorianString(writer, request.TimeZone);
        writer.Write(request.VersionType);
        writer.Write(request.ResultBufferSize);
        writer.Write(PackQueryTimeInterpolationFlags(request));
        if (!historianNoOption)
        {
            WriteHistorianString(writer, request.Option);
        }
        WriteHistorianString(writer, request.Filter);
        writer.Write((ushort)request.ValueSelector);
        writer.Write((ushort)request.AggregationType);
        writer.Write((ushort)1);
        writer.Write(request.ColumnSelectorFlags);
        WriteStringVector(writer, request.TagNames);
        writer.Write(request.MaxStates);
        WriteMetadataNamespace(writer, request.MetadataNamespace);
        writer.Write(request.ClientVersion);
        writer.Write(request.SkipRows);
        writer.Write(request.ReservedAfterSkipRows);
        WriteRedundantEndpoint(writer, request.MdsEndpoint);
        WriteRedundantEndpoint(writer, request.StorageEndpoint);
        // The checked multiply throws OverflowException for resolutions longer than about 1,067
        // days.
        writer.Write(checked(request.Resolution.Ticks * 10000));
        WriteStringVector(writer, request.SliceByTagNames);
        writer.Write(request.TimeoutQueryProcessingMilliseconds);
        WriteAutoSummaryParameters(writer);

        return ms.ToArray();
    }

    internal static void WriteMetadataNamespace(BinaryWriter writer, HistorianMetadataNamespace metadataNamespace)
    {
        writer.Write((byte)1);
        WriteScrambledHistorianString(writer, metadataNamespace.Namespace);
        WriteScrambledHistorianString(writer, metadataNamespace.TagPrefix);
        WriteScrambledHistorianString(writer, metadataNamespace.PropertyPrefix);
    }

    private static void WriteStringVector(BinaryWriter writer, IReadOnlyList<string> values)
    {
        writer.Write((uint)values.Count);
        foreach (string value in values)
        {
            WriteHistorianString(writer, value);
        }
    }

    private static void WriteRedundantEndpoint(BinaryWriter writer, HistorianRedundantEndpoint endpoint)
    {
        // Writes a ushort 1 and the endpoint name, then a ushort pair count that throws
        // OverflowException above 65535, then node and pipe names for each pair.
        writer.Write((ushort)1);
        WriteHistorianString(writer, endpoint.EndpointName);
        writer.Write(checked((ushort)endpoint.Endpoints.Count));
        foreach (HistorianEndpoint nestedEndpoint in endpoint.Endpoints)
        {
            WriteHistorianString(writer, nestedEndpoint.NodeName);
            WriteHistorianString(writer, nestedEndpoint.PipeName);
        }
    }

    /// <summary>
    /// Writes a fixed 27-byte block independent of the request: ushort 1, two zero longs, five zero
    /// bytes and a zero uint.
    /// </summary>
    private static void WriteAutoSummaryParameters(BinaryWriter writer)
    {
        writer.Write((ushort)1);
        writer.Write(0L);
        writer.Write(0L);
        for (int i = 0; i < 5; i++)
        {
            writer.Write((byte)0);
        }
        writer.Write(0U);
    }

    private static ushort PackQueryTimeInterpolationFlags(HistorianDataQueryRequest request)
    {
        // Interpolation 254 goes out as 255. For example, quality 1, timestamp 2 and interpolation
        // 254 pack to 0x1000 | 0x0200 | 0x00FF = 0x12FF; a result above 0xFFFF throws
        // OverflowException.
        ushort wireInterpolationType = request.InterpolationType == 254 ? (ushort)255 : request.InterpolationType;
        return checked((ushort)((request.QualityRule << 12) | (request.TimestampRule << 8) | wireInterpolationType));
    }

    internal static void WriteHistorianString(BinaryWriter writer, string value)
    {
        // Writes a uint character count, then UTF-16LE bytes with no terminator. "AB" becomes 02
        // 00 00 00 41 00 42 00, and an empty string only the four zero bytes.
        writer.Write((uint)value.Length);
        if (value.Length > 0)
        {
            writer.Write(Encoding.Unicode.GetBytes(value));
        }
    }

    private static void WriteScrambledHistorianString(BinaryWriter writer, string value)
    {
        if (value.Length == 0)
        {
            writer.Write((ushort)1);
            writer.Write((byte)0);
            return;
        }

        // The mask is one more than the largest character code and at least 1, so no masked
        // character is zero; a character of 0xFFFF makes the checked add throw.
        ushort xorValue = 1;
        foreach (char c in value)
        {
            if (c >= xorValue)
            {
                xorValue = checked((ushort)(c + 1));
            }
        }

        // Writes the ushort mask, byte 1 and a byte length, then each character XORed with the
        // mask; "AB" gives mask 0x43 and characters 0x02 and 0x01.
        writer.Write(xorValue);
        writer.Write((byte)1);
        writer.Write((byte)value.Length);
        foreach (char c in value)
        {
            writer.Write((ushort)(c ^ xorValue));
        }
    }
}
