using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DORROTEC.SPHistorianClient.Wcf;

internal static class HistorianTagQueryProtocol
{
    public const ushort NativeStartTagQueryMarker = 0x6751;
    public const ushort NativeStartTagQueryVersion = 0x0001;

    public static HistorianTagQueryAttempt CreateStartTagQueryAttempt(string tagFilter)
    {
        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream, Encoding.Unicode, leaveOpen: true);

        writer.Write(NativeStartTagQueryMarker);
        writer.Write(NativeStartTagQueryVersion);
        WriteHistorianString(writer, tagFilter);

        var requestBuffer = stream.ToArray();
        // This is the SHA-256 of the exact request bytes as 64 lowercase hex characters, so
        // identical filters give identical hashes.
        var requestSha = Convert.ToHexString(SHA256.HashData(requestBuffer)).ToLowerInvariant();

        return new HistorianTagQueryAttempt(
            Name: "native-start-tag-query-version1",
            RequestBuffer: requestBuffer,
            RequestSha256: requestSha
        );
    }

    /// <summary>
    /// This request holds only the marker and version, four bytes in all, with no filter length
    /// field.
    /// </summary>
    public static HistorianTagQueryAttempt CreateStartTagQueryHeaderOnlyAttempt()
    {
        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream, Encoding.Unicode, leaveOpen: true);

        writer.Write(NativeStartTagQueryMarker);
        writer.Write(NativeStartTagQueryVersion);

        var requestBuffer = stream.ToArray();
        var requestSha = Convert.ToHexString(SHA256.HashData(requestBuffer)).ToLowerInvariant();

        return new HistorianTagQueryAttempt(
            Name: "native-start-tag-query-header-only",
            RequestBuffer: requestBuffer,
            RequestSha256: requestSha
        );
    }

    public static HistorianTagQueryStartResponse ParseStartTagQueryResponse(ReadOnlySpan<byte> response)
    {
        // The response is a handle followed by a count, each four bytes in host byte order. Any
        // other length is rejected, including longer replies.
        if (response.Length != 8)
        {
            throw new InvalidDataException("StartTagQuery response must be exactly 8 bytes.");
        }

        return new HistorianTagQueryStartResponse(
            QueryHandle: BitConverter.ToUInt32(response[..4]),
            TagCount: BitConverter.ToUInt32(response.Slice(4, 4))
        );
    }

    public static IReadOnlyList<HistorianTagInfoResponse> ParseGetTagInfoResponse(ReadOnlySpan<byte> response)
    {
        if (response.Length < 4)
        {
            throw new InvalidDataException("GetTagInfo response is missing the tag count.");
        }

        var cursor = 0;
        var tagCount = ReadUInt32(response, ref cursor);
        // The checked cast throws OverflowException when the count exceeds int.MaxValue, before
        // any capacity is allocated.
        var tags = new List<HistorianTagInfoResponse>(checked((int)tagCount));

        for (uint index = 0; index < tagCount; index++)
        {
            tags.Add(ParseTagInfoRecord(response, ref cursor));
        }

        return tags;
    }

    public static HistorianTagInfoResponse ParseGetTagInfoFromNameResponse(ReadOnlySpan<byte> response)
    {
        // GetTagInfoFromName returns a bare TagInfo record (no leading uint32 count).
        var cursor = 0;
        // Unlike the list reply, there is no count prefix and no check for bytes after the
        // record.
        return ParseTagInfoRecord(response, ref cursor);
    }

    /// <summary>
    /// Parses a GetLikeTagnames response payload. Wire format: uint32 count, then count repeats of
    /// (uint32 unicode_length, raw UTF-16 unicode body). No delimiters.
    /// </summary>
    public static IReadOnlyList<string> ParseGetLikeTagNamesResponse(ReadOnlySpan<byte> response)
    {
        if (response.Length < 4)
        {
            throw new InvalidDataException("GetLikeTagnames response is missing the tag count.");
        }

        var cursor = 0;
        var tagCount = ReadUInt32(response, ref cursor);
        var names = new List<string>(checked((int)tagCount));

        for (uint index = 0; index < tagCount; index++)
        {
            // The prefix counts UTF-16 code units, not bytes: a prefix of 5 means 10 bytes. The
            // checked multiply throws OverflowException on huge prefixes instead of wrapping to a
            // small or negative length.
            var byteLength = checked((int)ReadUInt32(response, ref cursor) * sizeof(char));
            EnsureAvailable(response, cursor, byteLength);
            names.Add(Encoding.Unicode.GetString(response.Slice(cursor, byteLength)));
            cursor += byteLength;
        }

        // Every byte must belong to a name. Extra bytes are rejected rather than ignored.
        if (cursor != response.Length)
        {
            throw new InvalidDataException("GetLikeTagnames response has trailing bytes.");
        }

        return names;
    }

    private static void WriteHistorianString(BinaryWriter writer, string value)
    {
        // The prefix is the character count, not the byte count: "abc" writes 3 and then 6 bytes.
        // An empty string writes only the four-byte zero prefix.
        writer.Write((uint)value.Length);
        if (value.Length > 0)
        {
            writer.Write(Encoding.Unicode.GetBytes(value));
        }
    }

    /// <summary>
    /// Length-prefixed compact string used by the tag-info record:
    /// 1-byte marker 0x09, 2-byte little-endian byte count, then <c>count</c> bytes
    /// of text. Caller must position the cursor at the marker.
    /// </summary>
    private static string ReadCompactAsciiString(ReadOnlySpan<byte> response, ref int cursor)
    {
        // Three bytes, the marker plus the length, must be present before the text length is
        // known.
        EnsureAvailable(response, cursor, 3);
        var marker = response[cursor];
        cursor += 1;
        if (marker != 0x09)
        {
            throw new InvalidDataException(
                $"Expected compact string marker 0x09, found 0x{marker:X2}.");
        }

        var charCount = ReadUInt16(response, ref cursor);
        // The two-byte prefix is a byte count, which is decoded as UTF-8 here.
        EnsureAvailable(response, cursor, charCount);
        var value = Encoding.UTF8.GetString(response.Slice(cursor, charCount));
        cursor += charCount;
        return value;
    }

    private static HistorianTagInfoResponse ParseTagInfoRecord(ReadOnlySpan<byte> response, ref int cursor)
    {
        // 24-byte fixed header: data-type descriptor(4) + GUID(16) + TSL(4).
        EnsureAvailable(response, cursor, 24);

        // The first four header bytes are kept raw as the descriptor. The TSL field, not these
        // bytes, becomes TagKey in the result.
        var dataTypeDescriptor = response.Slice(cursor, 4).ToArray();
        cursor += 4;

        var typeId = new Guid(response.Slice(cursor, 16));
        cursor += 16;

        var tsl = ReadUInt32(response, ref cursor);

        // Read the consecutive compact strings.
        // Production / archived tags carry four strings: TagName, MetadataProvider, Description, EGU.
        // Performance-counter (PERF*) tags carry three strings: TagName, MetadataProvider, EGU.
        var compactStrings = new List<string>(4);
        // This collects strings until the first byte that is not 0x09, or until the buffer ends.
        // Zero strings is allowed and leaves the name and provider empty.
        while (cursor < response.Length && response[cursor] == 0x09)
        {
            compactStrings.Add(ReadCompactAsciiString(response, ref cursor));
        }

        var tagName = compactStrings.Count > 0 ? compactStrings[0] : string.Empty;
        var metadataProvider = compactStrings.Count > 1 ? compactStrings[1] : string.Empty;
        // Description is only taken when four or more strings are present. The three-string form
        // has no description and yields null, and its third string is not mapped here.
        var description = compactStrings.Count >= 4 ? compactStrings[2] : null;

        EnsureAvailable(response, cursor, 4);
        var nativeTagClass = response[cursor++];
        var storageType = response[cursor++];
        var deadbandType = response[cursor++];
        var interpolationType = response[cursor++];

        // A missing range or unit comes back as null, never as zero or empty.
        var (minEU, maxEU, engineeringUnit, analogLength) = TryReadAnalogTrailing(response.Slice(cursor));
        // The record ends after the last analog field the scan took, so the next record of a list
        // starts there; a record with neither field reads to the end of the buffer.
        cursor += analogLength;

        return new HistorianTagInfoResponse(
            TagName: tagName,
            TagKey: tsl,
            TypeId: typeId,
            NativeDataTypeDescriptor: dataTypeDescriptor,
            MetadataProvider: metadataProvider,
            NativeTagClass: nativeTagClass,
            StorageType: storageType,
            DeadbandType: deadbandType,
            InterpolationType: interpolationType,
            Description: description,
            MinEU: minEU,
            MaxEU: maxEU,
            EngineeringUnit: engineeringUnit
        );
    }

    /// <summary>
    /// Scans the bytes after the four-byte class header for analog metadata:
    /// <list type="bullet">
    /// <item>The first [0x09 marker][uint16 LE length][printable ASCII] run of 1 to 32 characters
    ///   that does not parse as a number becomes <c>EngineeringUnit</c>.</item>
    /// <item>The first pair of little-endian IEEE-754 doubles, at any byte alignment, that is finite,
    ///   within +/-1e15, ordered and not both zero becomes <c>MinEU</c> and <c>MaxEU</c>.</item>
    /// <item><c>Length</c> is where the later of those two ends, or all the bytes when neither is found.</item>
    /// </list>
    /// </summary>
    private static (double? MinEU, double? MaxEU, string? EngineeringUnit, int Length) TryReadAnalogTrailing(ReadOnlySpan<byte> trailing)
    {
        double? minEU = null;
        double? maxEU = null;
        string? engineeringUnit = null;
        var length = 0;

        // Strategy 1: marker-prefixed length-prefixed ASCII inside the trailing buffer. The scan
        // stops at the FIRST non-numeric ASCII hit; numeric matches are skipped.
        for (var offset = 0; offset + 3 < trailing.Length; offset++)
        {
            if (trailing[offset] != 0x09)
            {
                continue;
            }

            var charCount = BitConverter.ToUInt16(trailing.Slice(offset + 1, 2));
            if (charCount < 1 || charCount > 32)
            {
                continue;
            }

            var asciiStart = offset + 3;
            if (asciiStart + charCount > trailing.Length)
            {
                continue;
            }

            var candidate = trailing.Slice(asciiStart, charCount);
            var allAscii = true;
            foreach (var b in candidate)
            {
                if (b < 0x20 || b > 0x7e)
                {
                    allAscii = false;
                    break;
                }
            }
            if (!allAscii)
            {
                continue;
            }

            var asciiString = Encoding.ASCII.GetString(candidate);
            // Numeric ASCII is trailing counter data — try the next marker.
            if (double.TryParse(asciiString, out _))
            {
                continue;
            }

            engineeringUnit = asciiString;
            length = asciiStart + charCount;
            break;
        }

        // Strategy 2: double-pair scan. Runs on every record so analog tags carrying min/max
        // doubles after the EGU surface MinEU/MaxEU even when strategy 1 picked up an EGU.
        // Try every byte alignment.
        for (var stride = 0; stride < 8; stride++)
        {
            // Offsets are visited as stride, stride+8, and so on, so every aligned-0 candidate is
            // tried before any aligned-1 candidate. With 24 trailing bytes, stride 0 tries offsets
            // 0 and 8, then stride 1 tries offset 1 only.
            for (var candidateOffset = stride;
                 candidateOffset + 16 <= trailing.Length;
                 candidateOffset += 8)
            {
                if (!TryReadDouble(trailing, candidateOffset, out var candidateMinEU))
                {
                    continue;
                }
                if (!TryReadDouble(trailing, candidateOffset + 8, out var candidateMaxEU))
                {
                    continue;
                }
                // Both values must be finite and within 1e15 in magnitude, and min must not exceed
                // max. An equal pair such as 5.0 and 5.0 passes.
                if (!double.IsFinite(candidateMinEU) ||
                    !double.IsFinite(candidateMaxEU) ||
                    Math.Abs(candidateMinEU) > 1e15 ||
                    Math.Abs(candidateMaxEU) > 1e15 ||
                    candidateMinEU > candidateMaxEU)
                {
                    continue;
                }
                // A pair of zeros is never accepted, so zero-filled bytes cannot become a range.
                if (candidateMinEU == 0.0d && candidateMaxEU == 0.0d)
                {
                    continue;
                }

                minEU = candidateMinEU;
                maxEU = candidateMaxEU;
                return (minEU, maxEU, engineeringUnit, Math.Max(length, candidateOffset + 16));
            }
        }

        return (minEU, maxEU, engineeringUnit, length == 0 ? trailing.Length : length);
    }

    private static bool TryReadDouble(ReadOnlySpan<byte> buffer, int offset, out double value)
    {
        // Candidates that would run past the buffer are reported as absent rather than throwing.
        if (offset + sizeof(double) > buffer.Length)
        {
            value = 0;
            return false;
        }

        value = BitConverter.ToDouble(buffer.Slice(offset, sizeof(double)));
        return true;
    }

    private static ushort ReadUInt16(ReadOnlySpan<byte> response, ref int cursor)
    {
        EnsureAvailable(response, cursor, sizeof(ushort));
        var result = BitConverter.ToUInt16(response.Slice(cursor, sizeof(ushort)));
        cursor += sizeof(ushort);
        return result;
    }

    private static uint ReadUInt32(ReadOnlySpan<byte> response, ref int cursor)
    {
        EnsureAvailable(response, cursor, sizeof(uint));
        var result = BitConverter.ToUInt32(response.Slice(cursor, sizeof(uint)));
        cursor += sizeof(uint);
        return result;
    }

    private static void EnsureAvailable(ReadOnlySpan<byte> response, int cursor, int byteCount)
    {
        // The test subtracts instead of adding cursor and byteCount, so a large byteCount cannot
        // overflow into a passing check.
        if (cursor < 0 || byteCount < 0 || cursor > response.Length - byteCount)
        {
            throw new InvalidDataException("GetTagInfo response ended unexpectedly.");
        }
    }
}

internal sealed record HistorianTagQueryAttempt(string Name, byte[] RequestBuffer, string RequestSha256);

internal sealed record HistorianTagQueryStartResponse(uint QueryHandle, uint TagCount);

internal sealed record HistorianTagInfoResponse(
    string TagName,
    uint TagKey,
    Guid TypeId,
    byte[] NativeDataTypeDescriptor,
    string MetadataProvider,
    byte NativeTagClass,
    byte StorageType,
    byte DeadbandType,
    byte InterpolationType,
    string? Description = null,
    double? MinEU = null,
    double? MaxEU = null,
    string? EngineeringUnit = null
);
