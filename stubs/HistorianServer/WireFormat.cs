// Stand-in historian server (not the real product): the historian's binary wire buffers, read and written
// with this program's own code, from the layouts the client library serializes and parses.
using System.Buffers.Binary;
using System.Text;
using System.Text.Json;

namespace HistorianServer;

internal sealed record DataQuery(uint QueryType, DateTime StartUtc, DateTime EndUtc, TimeSpan Resolution, IReadOnlyList<string> TagNames);

internal sealed record OpenRequest(ushort Version, Guid ContextKey, uint InterfaceMode);

internal sealed record TagDraft(string Name, string Description, string Unit, byte TypeCode, byte StorageType, double MinEU, double MaxEU);

/// <summary>One result row: the sample time and value, and for aggregates the interval's start.</summary>
internal readonly record struct ResultRow(DateTime Time, double Value, DateTime? IntervalStart = null);

internal static class WireFormat
{
    /// <summary>Result pages stay under the client's default 16384-byte array quota.</summary>
    private const int MaxPageBytes = 16000;

    /// <summary>The terminal of the last result page: type 4, code 30.</summary>
    public static readonly byte[] NoMoreData = [4, 30, 0, 0, 0];

    public static byte[] NativeError(uint code)
    {
        var error = new byte[5];
        error[0] = 1;
        BinaryPrimitives.WriteUInt32LittleEndian(error.AsSpan(1), code);
        return error;
    }

    public static BinaryReader Reader(byte[] buffer) => new(new MemoryStream(buffer), Encoding.Unicode);

    public static string ReadString(BinaryReader reader) => Encoding.Unicode.GetString(reader.ReadBytes(checked((int)reader.ReadUInt32() * 2)));

    /// <summary>Wrapped credential token: a first-round flag, a uint length, the token.</summary>
    public static (bool FirstRound, byte[] Token) ReadWrappedToken(byte[] buffer)
        => (buffer[0] != 0, buffer.AsSpan(5, checked((int)BinaryPrimitives.ReadUInt32LittleEndian(buffer.AsSpan(1, 4)))).ToArray());

    public static DataQuery ReadDataQuery(byte[] buffer)
    {
        using var reader = Reader(buffer);
        var version = reader.ReadUInt16();
        var queryType = reader.ReadUInt32();
        reader.ReadBytes(4 + 4);
        var start = DateTime.FromFileTimeUtc(reader.ReadInt64());
        var end = DateTime.FromFileTimeUtc(reader.ReadInt64());
        var resolution = TimeSpan.FromTicks((long)reader.ReadDouble());
        reader.ReadSingle();
        reader.ReadUInt32();
        ReadString(reader);
        reader.ReadBytes(4 + 4 + 2);
        if (version != 3)
        {
            ReadString(reader);
        }

        ReadString(reader);
        reader.ReadBytes(2 + 2 + 2 + 8);
        var tags = new string[reader.ReadUInt32()];
        for (var i = 0; i < tags.Length; i++)
        {
            tags[i] = ReadString(reader);
        }

        return new DataQuery(queryType, start, end, resolution, tags);
    }

    /// <summary>Version 1 (legacy) or 6 (ContextKey, credential block, client common info) open request.</summary>
    public static OpenRequest ReadOpenRequest(byte[] buffer)
    {
        using var reader = Reader(buffer);
        var version = reader.ReadUInt16();
        var contextKey = Guid.Empty;
        if (version == 6)
        {
            contextKey = new Guid(reader.ReadBytes(16));
            reader.ReadBytes(1026);
            reader.ReadByte();
            ReadString(reader);
            ReadString(reader);
            reader.ReadBytes(4 + 2);
            ReadString(reader);
            ReadString(reader);
            ReadString(reader);
            reader.ReadBytes(16 + 4 + 8);
            ReadString(reader);
        }

        ReadString(reader);
        ReadString(reader);
        reader.ReadUInt32();
        ReadString(reader);
        reader.ReadBytes(checked((int)reader.ReadUInt32()));
        reader.ReadBytes(1 + 2);
        return new OpenRequest(version, contextKey, reader.ReadUInt32());
    }

    /// <summary>Version-5 event request: version, start and end FILETIMEs, then the events per page.</summary>
    public static (DateTime StartUtc, DateTime EndUtc, uint EventCount) ReadEventWindow(byte[] buffer)
    {
        using var reader = Reader(buffer);
        reader.ReadUInt16();
        return (DateTime.FromFileTimeUtc(reader.ReadInt64()), DateTime.FromFileTimeUtc(reader.ReadInt64()), reader.ReadUInt32());
    }

    /// <summary>Analog tag metadata as the tag-write request carries it.</summary>
    public static TagDraft ReadTagDraft(byte[] buffer)
    {
        using var reader = Reader(buffer);
        reader.ReadBytes(10);
        var storageType = reader.ReadByte();
        var typeCode = reader.ReadByte();
        reader.ReadBytes(16);
        var name = ReadCompact(reader);
        reader.ReadBytes(16);
        var description = ReadCompact(reader);
        ReadCompact(reader);
        reader.ReadBytes(7 + 4);
        if (storageType == 0x06)
        {
            reader.ReadBytes(4);
        }

        reader.ReadInt64();
        double minEU = 0, maxEU = 100;
        if (reader.ReadByte() == 0x1F)
        {
            reader.ReadByte();
            minEU = reader.ReadDouble();
            maxEU = reader.ReadDouble();
            reader.ReadBytes(16);
        }
        else
        {
            reader.ReadByte();
        }

        return new TagDraft(name, description, ReadCompact(reader), typeCode, storageType == 0x06 ? (byte)2 : (byte)1, minEU, maxEU);
    }

    public static IReadOnlyList<string> ReadDeleteTagNames(byte[] buffer)
    {
        using var reader = Reader(buffer);
        reader.ReadBytes(4);
        var names = new string[reader.ReadUInt32()];
        for (var i = 0; i < names.Length; i++)
        {
            names[i] = ReadString(reader);
        }

        return names;
    }

    /// <summary>
    /// Data result pages: ushort version 9, uint row count, rows of int, uint name length, UTF-16 name
    /// and a 75-byte tail (int, FILETIME, quality, value state, OPC quality, value, percent good; an
    /// aggregate row's interval start 43 bytes into the tail).
    /// </summary>
    public static List<byte[]> EncodeDataPages(string tagName, IEnumerable<ResultRow> rows)
        => Paginate(rows.Select(row =>
        {
            var name = Encoding.Unicode.GetBytes(tagName);
            var bytes = new byte[8 + name.Length + 75];
            BinaryPrimitives.WriteUInt32LittleEndian(bytes.AsSpan(4), (uint)tagName.Length);
            name.CopyTo(bytes, 8);
            var tail = bytes.AsSpan(8 + name.Length);
            BinaryPrimitives.WriteInt64LittleEndian(tail[4..], row.Time.ToFileTimeUtc());
            BinaryPrimitives.WriteUInt32LittleEndian(tail[20..], 192);
            BinaryPrimitives.WriteDoubleLittleEndian(tail[24..], row.Value);
            BinaryPrimitives.WriteDoubleLittleEndian(tail[32..], 100);
            if (row.IntervalStart is { } intervalStart)
            {
                BinaryPrimitives.WriteInt64LittleEndian(tail[43..], intervalStart.ToFileTimeUtc());
            }

            return bytes;
        }));

    /// <summary>
    /// Event pages: version 9 rows of marker 0x1E, row format 7, FILETIME, a 30-byte fixed header,
    /// the compact type name, then the named properties; at most <paramref name="pageSize"/> rows a page.
    /// </summary>
    public static List<byte[]> EncodeEventPages(IEnumerable<StoredEvent> events, uint pageSize)
        => Paginate(events.Select(stored =>
        {
            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            writer.Write(0x1Eu);
            writer.Write((ushort)7);
            writer.Write(stored.Time.ToFileTimeUtc());
            writer.Write(new byte[16]);
            WriteCompactAscii(writer, stored.Type);
            var properties = new List<(string Name, byte Type, byte[] Value)>
            {
                ("alarm_id", 0x10, stored.Id.ToByteArray()),
                ("receivedtime", 0x18, BitConverter.GetBytes(stored.ReceivedTime?.ToFileTimeUtc() ?? -1L)),
                ("source_processvariable", 0x43, Utf16Value(stored.Source)),
                ("namespace", 0x43, Utf16Value(stored.Namespace)),
                ("revisionversion", 0x31, BitConverter.GetBytes(stored.Revision)),
            };
            foreach (var (name, value) in stored.Properties ?? [])
            {
                properties.Add(value.ValueKind switch
                {
                    JsonValueKind.True or JsonValueKind.False => (name, (byte)0x02, [value.GetBoolean() ? (byte)1 : (byte)0]),
                    JsonValueKind.Number when value.TryGetInt32(out var number) => (name, (byte)0x31, BitConverter.GetBytes(number)),
                    _ => (name, (byte)0x43, Utf16Value(value.ToString())),
                });
            }

            writer.Write((ushort)properties.Count);
            foreach (var (name, type, value) in properties)
            {
                WriteCompactAscii(writer, name);
                writer.Write(type);
                writer.Write(checked((byte)value.Length));
                writer.Write((byte)0);
                writer.Write(value);
            }

            return stream.ToArray();
        }), pageSize);

    /// <summary>Tag name pages: uint count, then uint length and UTF-16 text per name.</summary>
    public static byte[] EncodeTagNames(IEnumerable<string> names)
    {
        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream);
        var list = names.ToList();
        writer.Write((uint)list.Count);
        foreach (var name in list)
        {
            writer.Write((uint)name.Length);
            writer.Write(Encoding.Unicode.GetBytes(name));
        }

        return stream.ToArray();
    }

    /// <summary>
    /// Tag info record: data type descriptor, type id, key, compact strings (name, provider,
    /// description, unit), four class bytes, then the range and the unit.
    /// </summary>
    public static byte[] EncodeTagInfo(StoredTag tag)
    {
        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream);
        writer.Write(new byte[] { 0x03, 0xC3, 0x00, tag.TypeCode });
        writer.Write(new byte[16]);
        writer.Write(tag.Key);
        WriteCompactUtf8(writer, tag.Name);
        WriteCompactUtf8(writer, "MDAS");
        WriteCompactUtf8(writer, tag.Description);
        WriteCompactUtf8(writer, tag.Unit);
        writer.Write(new byte[] { 1, tag.StorageType, 0, 1 });
        writer.Write(tag.MinEU);
        writer.Write(tag.MaxEU);
        WriteCompactUtf8(writer, tag.Unit);
        return stream.ToArray();
    }

    private static List<byte[]> Paginate(IEnumerable<byte[]> rows, uint maxRows = uint.MaxValue)
    {
        var pages = new List<byte[]>();
        var page = new List<byte[]>();
        var size = 6;
        foreach (var row in rows)
        {
            if (page.Count > 0 && (size + row.Length > MaxPageBytes || page.Count >= maxRows))
            {
                pages.Add(Page(page));
                page.Clear();
                size = 6;
            }

            page.Add(row);
            size += row.Length;
        }

        pages.Add(Page(page));
        return pages;
    }

    private static byte[] Page(List<byte[]> rows)
    {
        var page = new byte[6 + rows.Sum(row => row.Length)];
        BinaryPrimitives.WriteUInt16LittleEndian(page, 9);
        BinaryPrimitives.WriteUInt32LittleEndian(page.AsSpan(2), (uint)rows.Count);
        var offset = 6;
        foreach (var row in rows)
        {
            row.CopyTo(page, offset);
            offset += row.Length;
        }

        return page;
    }

    private static string ReadCompact(BinaryReader reader)
    {
        reader.ReadByte();
        return Encoding.ASCII.GetString(reader.ReadBytes(reader.ReadUInt16()));
    }

    private static void WriteCompactUtf8(BinaryWriter writer, string value)
    {
        var bytes = Encoding.UTF8.GetBytes(value);
        writer.Write((byte)9);
        writer.Write(checked((ushort)bytes.Length));
        writer.Write(bytes);
    }

    /// <summary>Event compact string: 9, a length byte, a spare byte, ASCII.</summary>
    private static void WriteCompactAscii(BinaryWriter writer, string value)
    {
        writer.Write((byte)9);
        writer.Write(checked((byte)value.Length));
        writer.Write((byte)0);
        writer.Write(Encoding.ASCII.GetBytes(value));
    }

    private static byte[] Utf16Value(string value)
    {
        var bytes = new byte[2 + value.Length * 2];
        BinaryPrimitives.WriteUInt16LittleEndian(bytes, (ushort)value.Length);
        Encoding.Unicode.GetBytes(value).CopyTo(bytes, 2);
        return bytes;
    }
}
