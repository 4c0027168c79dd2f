/*
 * Builds binary request payloads for tag writes. One method turns analog tag properties into a
 * metadata byte buffer; another turns a list of tag names into a delete request.
 * SerializeAnalogCTagMetadata validates its inputs and maps the data type through
 * GetAnalogDataTypeCode. It then appends fixed byte blocks, length-prefixed ASCII strings from
 * WriteCompactAscii and little-endian numbers from BinaryWriter in one fixed order. The storage
 * type selects the header and flag-block variants, and delta storage adds four bytes after the
 * storage rate. Neither method keeps state between calls, and each returns a new array.
 */
using System.Text;
using DORROTEC.SPHistorianClient.Models;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Internal same-host <c>CTagMetadata::Serialize</c> w-branch footer contract for EnsureTagAsync.
/// </summary>
internal static class HistorianTagWriteProtocol
{
    /// <summary>
    /// This prefix byte is written before every compact ASCII string, ahead of the string's
    /// two-byte length.
    /// </summary>
    private const byte CompactAsciiMarker = 9;

    /// <summary>
    /// The cyclic and delta headers differ only in their final byte, and the data type code is
    /// written right after whichever one is chosen.
    /// </summary>
    private static readonly byte[] AnalogHeaderUpToTypeCodeCyclic =
    [
        0x4E, 0x67, 0x03, 0x00, 0x01, 0x00, 0x00, 0x00, 0x04, 0xC6, 0x02,
    ];

    private static readonly byte[] AnalogHeaderUpToTypeCodeDelta =
    [
        0x4E, 0x67, 0x03, 0x00, 0x01, 0x00, 0x00, 0x00, 0x04, 0xC6, 0x06,
    ];

    private static readonly byte[] AnalogPadding16 = new byte[16];
    /// <summary>
    /// Sixteen 0xFF bytes are written after the tag name, unlike the zero padding written before
    /// it.
    /// </summary>
    private static readonly byte[] AnalogPostNamePadding = BuildFilledBytes(0xFF, 16);
    /// <summary>
    /// This block is written after the provider string, and the delta variant differs from it only
    /// in its second byte.
    /// </summary>
    private static readonly byte[] AnalogFlagBlockCyclic =
    [
        0x02,
        0x01,
        0x01,
        0x00,
        0x00,
        0x00,
        0x01,
    ];

    private static readonly byte[] AnalogFlagBlockDelta =
    [
        0x02,
        0x02,
        0x01,
        0x00,
        0x00,
        0x00,
        0x01,
    ];

    /// <summary>
    /// Only delta storage inserts these four zero bytes, between the storage rate and the creation
    /// time.
    /// </summary>
    private static readonly byte[] AnalogDeltaPostStorageRatePadding = new byte[4];

    /// <summary>
    /// The defaults marker stands alone, while the explicit marker is followed by four doubles.
    /// </summary>
    private static readonly byte[] AnalogScalingDefaultsMarker = [0x1A, 0x03];
    private static readonly byte[] AnalogScalingExplicitMarker = [0x1F, 0x00];
    private static readonly byte[] AnalogTrailerScalingDisabled = [0xFE, 0x00];
    private static readonly byte[] AnalogTrailerScalingEnabled = [0xFE, 0x01];

    private const double DefaultMinEU = 0.0;
    private const double DefaultMaxEU = 100.0;
    private const double DefaultMinRaw = 0.0;
    private const double DefaultMaxRaw = 100.0;
    private const string MetadataProvider = "MDAS";
    private const uint IntegralDivisorMagic = 10000u;
    private const uint DefaultStorageRateMs = 1000u;

    /// <summary>
    /// Returns the exact traced <c>CTag.eDataType</c> code for the mapped managed data type.
    /// </summary>
    public static byte GetAnalogDataTypeCode(HistorianDataType dataType) => dataType switch
    {
        HistorianDataType.Float => 0x01,
        HistorianDataType.Double => 0x21,
        HistorianDataType.UInt2 => 0x09,
        HistorianDataType.UInt4 => 0x11,
        HistorianDataType.Int2 => 0x29,
        HistorianDataType.Int4 => 0x31,
        _ => throw new ProtocolEvidenceMissingException(
            $"EnsureTagAsync data type {dataType} has no captured CTagMetadata wire code; supported: Float, Double, UInt2, UInt4, Int2, Int4."),
    };

    /// <summary>
    /// Serializes the w-branch <c>CTagMetadata::Serialize</c> write buffer on trace-validated defaults.
    /// </summary>
    public static byte[] SerializeAnalogCTagMetadata(
        string tagName,
        string? description,
        string? engineeringUnit,
        DateTime dateCreatedUtc,
        HistorianDataType dataType = HistorianDataType.Float,
        double minEU = DefaultMinEU,
        double maxEU = DefaultMaxEU,
        double minRaw = DefaultMinRaw,
        double maxRaw = DefaultMaxRaw,
        uint storageRateMs = DefaultStorageRateMs,
        bool applyScaling = false,
        HistorianStorageType storageType = HistorianStorageType.Cyclic,
        double integralDivisor = 1.0)
    {
        // This check runs first, so a zero rate is reported even when the tag name is also
        // invalid.
        if (storageRateMs == 0)
        {
            throw new ArgumentOutOfRangeException(nameof(storageRateMs), "Storage rate must be > 0 ms.");
        }

        ArgumentException.ThrowIfNullOrWhiteSpace(tagName);

        // The type is mapped before the stream exists, so an unsupported type throws before any
        // bytes are written.
        var dataTypeCode = GetAnalogDataTypeCode(dataType);
        var isDeltaStorage = storageType == HistorianStorageType.Delta;

        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream);

        writer.Write(isDeltaStorage ? AnalogHeaderUpToTypeCodeDelta : AnalogHeaderUpToTypeCodeCyclic);
        writer.Write(dataTypeCode);
        writer.Write(AnalogPadding16);

        // For example, "T1" becomes 09 02 00 54 31, five bytes.
        WriteCompactAscii(writer, tagName);
        writer.Write(AnalogPostNamePadding);
        // A null description or engineering unit is written as an empty string, which is three
        // bytes: the marker and a zero length.
        WriteCompactAscii(writer, description ?? string.Empty);
        WriteCompactAscii(writer, MetadataProvider);

        writer.Write(isDeltaStorage ? AnalogFlagBlockDelta : AnalogFlagBlockCyclic);
        writer.Write(storageRateMs);
        if (isDeltaStorage)
        {
            writer.Write(AnalogDeltaPostStorageRatePadding);
        }

        // This is an eight-byte FILETIME. A Local or Unspecified value is converted to UTC first,
        // and a date before 1601 makes ToFileTimeUtc throw.
        writer.Write(dateCreatedUtc.ToUniversalTime().ToFileTimeUtc());

        // The short form is chosen only on exact equality with 0, 100, 0 and 100. Any other value
        // sends the explicit marker plus all four doubles, which adds 32 bytes.
        if (minEU == DefaultMinEU &&
            maxEU == DefaultMaxEU &&
            minRaw == DefaultMinRaw &&
            maxRaw == DefaultMaxRaw)
        {
            writer.Write(AnalogScalingDefaultsMarker);
        }
        else
        {
            writer.Write(AnalogScalingExplicitMarker);
            writer.Write(minEU);
            writer.Write(maxEU);
            writer.Write(minRaw);
            writer.Write(maxRaw);
        }

        WriteCompactAscii(writer, engineeringUnit ?? string.Empty);
        // A fixed four-byte value always precedes the integral divisor double.
        writer.Write(IntegralDivisorMagic);
        writer.Write(integralDivisor);
        writer.Write(applyScaling ? AnalogTrailerScalingEnabled : AnalogTrailerScalingDisabled);

        // For example, a cyclic tag "T1" with no description or unit and default scaling gives
        // 11+1+16+5+16+3+7+7+4+8+2+3+4+8+2 = 97 bytes, and delta storage makes it 101.
        return stream.ToArray();
    }

    /// <summary>
    /// Serializes the traced Delete Tags request payload as a length-prefixed UTF-16LE string array.
    /// </summary>
    public static byte[] SerializeDeleteTagNames(IReadOnlyList<string> tagNames)
    {
        ArgumentNullException.ThrowIfNull(tagNames);
        // An empty list is rejected before anything is written.
        if (tagNames.Count == 0)
        {
            throw new ArgumentException("DeleteTags requires at least one tag name.", nameof(tagNames));
        }

        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream);
        writer.Write(HistorianTagQueryProtocol.NativeStartTagQueryMarker);
        writer.Write(HistorianTagQueryProtocol.NativeStartTagQueryVersion);
        // The checked cast makes a count too large for uint throw instead of wrapping.
        writer.Write(checked((uint)tagNames.Count));
        foreach (var tagName in tagNames)
        {
            // A blank name throws partway through writing, and the partial buffer is discarded
            // with the stream.
            ArgumentException.ThrowIfNullOrWhiteSpace(tagName, nameof(tagNames));
            // The prefix counts UTF-16 code units, not bytes, so "AB" writes a length of 2
            // followed by 4 bytes.
            writer.Write(checked((uint)tagName.Length));
            writer.Write(Encoding.Unicode.GetBytes(tagName));
        }

        return stream.ToArray();
    }

    private static byte[] BuildFilledBytes(byte value, int length)
    {
        var buffer = new byte[length];
        Array.Fill(buffer, value);
        return buffer;
    }

    private static void WriteCompactAscii(BinaryWriter writer, string value)
    {
        // Encoding.ASCII replaces non-ASCII characters with '?' rather than rejecting them.
        var bytes = Encoding.ASCII.GetBytes(value);
        // The length prefix is a ushort, so longer strings are refused here rather than silently
        // truncated by the cast.
        if (bytes.Length > UInt16.MaxValue)
        {
            throw new ArgumentOutOfRangeException(nameof(value), "Compact ASCII strings cannot exceed UInt16 length.");
        }

        writer.Write(CompactAsciiMarker);
        writer.Write((ushort)bytes.Length);
        writer.Write(bytes);
    }
}
