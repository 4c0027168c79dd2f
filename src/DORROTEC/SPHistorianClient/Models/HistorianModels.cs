/*
 * Numbered enums for connection kinds, tag data types and storage types.
 */
namespace DORROTEC.SPHistorianClient.Models;

/// <summary>
/// These are flag bits, so Process | Event is 3, with both bits set.
/// </summary>
[Flags]
public enum HistorianConnectionKind
{
    Process = 1,
    Event = 2
}

/// <summary>
/// Every value is explicit and the sequence skips 1, 11 and 12, so reordering members leaves their
/// numbers unchanged.
/// </summary>
public enum HistorianDataType
{
    Int1 = 0,
    Int2 = 2,
    UInt2 = 3,
    Int4 = 4,
    UInt4 = 5,
    Float = 6,
    Double = 7,
    SingleByteString = 8,
    DoubleByteString = 9,
    Event = 10,
    Structure = 13,
    UInt1 = 14,
    Int8 = 15,
    UInt8 = 16,
    Guid = 17,
    FileTime = 18,
}

/// <summary>
/// Numbering starts at 1, so default 0 is not a member.
/// </summary>
public enum HistorianStorageType
{
    Cyclic = 1,
    Delta = 2,
}
