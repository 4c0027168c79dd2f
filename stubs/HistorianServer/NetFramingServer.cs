// Stand-in historian server (not the real product): the WCF side. It speaks .NET Message Framing over
// TCP sockets and named pipes (preamble, TLS or Negotiate upgrade, sized envelopes), decodes each SOAP 1.2
// request with the public binary session encoder and answers the operations the client library calls.
using System.Globalization;
using System.Net;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;

namespace HistorianServer;

internal sealed class NetFramingServer(HistorianStore store, X509Certificate2 certificate)
{
    private const string Xsi = "http://www.w3.org/2001/XMLSchema-instance";

    /// <summary>Interface versions reported by GetV, per service.</summary>
    private static readonly Dictionary<string, uint> InterfaceVersions = new() { ["Hist"] = 8, ["Retr"] = 11, ["Stat"] = 3 };

    private readonly BufferManager _buffers = BufferManager.CreateBufferManager(1 << 20, 64 << 20);

    /// <summary>
    /// Serves one connection: a preamble, the session's envelopes, and after the end record either a
    /// fresh preamble on the raw stream (the client pools connections) or the close.
    /// </summary>
    public async Task ServeAsync(Stream raw)
    {
        await using var _ = raw;
        try
        {
            while (await ServeSessionAsync(raw))
            {
            }
        }
        catch (Exception ex) when (ex is IOException or AuthenticationException or InvalidDataException or ObjectDisposedException)
        {
            // The client went away or failed its upgrade; the connection ends.
        }
    }

    private async Task<bool> ServeSessionAsync(Stream raw)
    {
        var stream = raw;
        var authenticated = false;
        var record = raw.ReadByte();
        if (record < 0)
        {
            return false;
        }

        // Version 00 01 00, mode 01 xx, via 02 <len> <uri>, known encoding 03 xx, then upgrades until 0C.
        Expect(record == 0x00);
        // The two version bytes are read but not checked in this stub, unlike a WCF framing
        // listener, which answers an unsupported version with a fault record.
        Read(raw, 2);
        Expect(raw.ReadByte() == 0x01);
        // The mode byte is skipped without a check here, whereas a WCF listener refuses a mode it
        // does not serve with a fault record.
        Read(raw, 1);
        Expect(raw.ReadByte() == 0x02);
        var path = new Uri(Encoding.UTF8.GetString(Read(raw, ReadSize(raw)))).AbsolutePath.Trim('/');
        var pathService = path is "Hist-Integrated" or "HistCert" ? "Hist" : path;
        Expect(raw.ReadByte() == 0x03);
        // The known-encoding byte is ignored and the binary session encoder is used for every
        // client in this stub, whereas WCF checks the encoding against its binding and sends a
        // fault on a mismatch.
        Read(raw, 1);
        while ((record = stream.ReadByte()) == 0x09)
        {
            var upgrade = Encoding.UTF8.GetString(Read(stream, ReadSize(stream)));
            stream.WriteByte(0x0A);
            await stream.FlushAsync();
            if (upgrade == "application/ssl-tls")
            {
                var ssl = new SslStream(stream, leaveInnerStreamOpen: true);
                await ssl.AuthenticateAsServerAsync(certificate);
                stream = ssl;
            }
            else
            {
                // Any upgrade name other than TLS is taken as Negotiate in this stub, whereas WCF
                // answers an upgrade that its binding does not offer with a fault record.
                var negotiate = new NegotiateStream(stream, leaveInnerStreamOpen: true);
                await negotiate.AuthenticateAsServerAsync(
                    CredentialCache.DefaultNetworkCredentials, ProtectionLevel.None, TokenImpersonationLevel.Identification);
                stream = negotiate;
            }

            authenticated = true;
        }

        Expect(record == 0x0C);
        stream.WriteByte(0x0B);
        await stream.FlushAsync();

        var encoder = new BinaryMessageEncodingBindingElement { MessageVersion = MessageVersion.Soap12WSAddressing10 }
            .CreateMessageEncoderFactory().CreateSessionEncoder();
        while (true)
        {
            record = stream.ReadByte();
            if (record == 0x07)
            {
                stream.WriteByte(0x07);
                await stream.FlushAsync();
                return true;
            }

            if (record != 0x06)
            {
                return false;
            }

            var size = ReadSize(stream);
            var buffer = _buffers.TakeBuffer(size);
            stream.ReadExactly(buffer, 0, size);
            var request = encoder.ReadMessage(new ArraySegment<byte>(buffer, 0, size), _buffers);
            var reply = Dispatch(request, authenticated, pathService);
            reply.Headers.RelatesTo = request.Headers.MessageId;
            var encoded = encoder.WriteMessage(reply, int.MaxValue, _buffers);
            stream.WriteByte(0x06);
            WriteSize(stream, encoded.Count);
            stream.Write(encoded.Array!, encoded.Offset, encoded.Count);
            await stream.FlushAsync();
            _buffers.ReturnBuffer(encoded.Array!);
        }
    }

    /// <summary>Answers an action only on the path of its own service (Hist-Integrated and HistCert serve Hist).</summary>
    private Message Dispatch(Message request, bool authenticated, string pathService)
    {
        var action = request.Headers.Action ?? string.Empty;
        var parts = action.Split('/');
        var (service, operation) = (parts[^2], parts[^1]);
        var args = ReadArguments(request);
        try
        {
            if (service != pathService)
            {
                throw new NotSupportedException($"The stand-in does not serve {action} on /{pathService}.");
            }

            object[] result = (service, operation) switch
            {
                (_, "GetV") => [0u, InterfaceVersions[service]],
                ("Hist", "ValCl") => Reply(store.ValidateCredential(Text(args, "handle"), Bytes(args, "inBuff")), output => [output]),
                ("Hist", "Open2") => Reply(store.Open(Bytes(args, "inParameters"), authenticated), output => [Bytes(args, "inParameters"), output]),
                ("Hist", "Close") => Close(UInt(args, "handle")),
                ("Hist", "EnsT") => [store.EnsureTags(UInt(args, "Handle"), Bytes(args, "InBuff")), 0u, Array.Empty<byte>()],
                ("Hist", "DelT") => DeleteTags(args),
                ("Hist", "StJb") => StartJob(Text(args, "handle")),
                ("Retr", "StartQuery2") => StartQuery(store.StartQuery(UInt(args, "clientHandle"), Bytes(args, "pRequestBuff"))),
                ("Retr", "StartEventQuery") => StartQuery(store.StartEventQuery(UInt(args, "clientHandle"), Bytes(args, "pRequestBuff"))),
                ("Retr", "GetNextQueryResultBuffer2" or "GetNextEventQueryResultBuffer") => NextPage(args),
                ("Retr", "EndQuery2" or "EndEventQuery") => [store.EndQuery(UInt(args, "queryHandle")), 0u, Array.Empty<byte>()],
                ("Retr", "StartLikeTagNameSearch") => [store.StartTagSearch(UInt(args, "clientHandle"), Text(args, "tagNameFilter"), bool.Parse(Text(args, "isNotLike")))],
                ("Retr", "GetLikeTagnames") => TagNames(UInt(args, "clientHandle")),
                ("Retr", "GetTagInfoFromName") => TagInfo(store.TagInfo(UInt(args, "clientHandle"), Text(args, "tagName"))),
                ("Stat", "GetSystemParameter") => SystemParameter(store.SystemParameter(UInt(args, "clientHandle"), Text(args, "parameterName"))),
                _ => throw new NotSupportedException($"The stand-in does not serve {action}."),
            };
            return Message.CreateMessage(request.Version, action + "Response", new ResponseBodyWriter(operation, OutputNames(operation), result));
        }
        catch (Exception ex) when (ex is NotSupportedException or FormatException or EndOfStreamException or KeyNotFoundException or InvalidDataException)
        {
            return Message.CreateMessage(request.Version, new FaultCode("Sender"), ex.Message, "http://www.w3.org/2005/08/addressing/soap/fault");
        }
    }

    private const string HistorianNamespace = "aa";

    /// <summary>The reply's parts after the result, in the contract's declaration order.</summary>
    private static string[] OutputNames(string operation) => operation switch
    {
        "GetV" => ["version"],
        "ValCl" => ["outBuff", "errorBuffer"],
        "Open2" => ["inParameters", "outParameters", "err"],
        "EnsT" => ["OutByteCount", "OutBuff"],
        "DelT" => ["statusSize", "status", "errSize", "err"],
        "StJb" => ["strJobid", "errorBuffer"],
        "StartQuery2" or "StartEventQuery" => ["responseSize", "pResponseBuff", "queryHandle", "errSize", "err"],
        "GetNextQueryResultBuffer2" or "GetNextEventQueryResultBuffer" => ["resultSize", "pResultBuff", "errSize", "err"],
        "EndQuery2" or "EndEventQuery" => ["errSize", "err"],
        "GetLikeTagnames" => ["tagNameBuffer", "tagNameBufferSize", "isMore"],
        "GetTagInfoFromName" => ["tagMetadataByteCount", "tagMetadata"],
        "GetSystemParameter" => ["parameterValue", "errorSize", "errorBuffer"],
        _ => [],
    };

    /// <summary>bool result, the operation's outputs, then the error buffer.</summary>
    private static object[] Reply(Outcome outcome, Func<byte[], object[]> outputs) => [outcome.Ok, .. outputs(outcome.Output), outcome.Error];

    private object[] Close(uint handle)
    {
        store.Close(handle);
        return [0u];
    }

    private object[] DeleteTags(Dictionary<string, string?> args)
    {
        var outcome = store.DeleteTags(UInt(args, "handle"), Bytes(args, "tagNames"));
        return [outcome.Ok, 0u, Array.Empty<byte>(), (uint)outcome.Error.Length, outcome.Error];
    }

    private object[] StartJob(string contextKey)
    {
        var outcome = store.StartJob(contextKey);
        return [outcome.Ok, Encoding.UTF8.GetString(outcome.Output), outcome.Error];
    }

    private static object[] StartQuery(Outcome outcome)
        => [outcome.Ok, 0u, Array.Empty<byte>(), outcome.Ok ? BitConverter.ToUInt32(outcome.Output) : 0u, (uint)outcome.Error.Length, outcome.Error];

    private object[] NextPage(Dictionary<string, string?> args)
    {
        var outcome = store.NextPage(UInt(args, "clientHandle"), UInt(args, "queryHandle"));
        return [outcome.Ok, (uint)outcome.Output.Length, outcome.Output, (uint)outcome.Error.Length, outcome.Error];
    }

    private object[] TagNames(uint handle)
    {
        var (code, names, isMore) = store.NextTagNames(handle);
        return [code, names, (uint)names.Length, isMore];
    }

    private static object[] TagInfo((uint Code, byte[] TagInfo) info) => [info.Code, (uint)info.TagInfo.Length, info.TagInfo];

    private static object[] SystemParameter(string? value)
    {
        var error = value is null ? WireFormat.NativeError(2) : [];
        return [value is not null, value ?? string.Empty, (uint)error.Length, error];
    }

    /// <summary>Each child of the operation element by name; a nil element is null.</summary>
    private static Dictionary<string, string?> ReadArguments(Message request)
    {
        var args = new Dictionary<string, string?>();
        using var reader = request.GetReaderAtBodyContents();
        if (reader.IsEmptyElement)
        {
            return args;
        }

        reader.ReadStartElement();
        while (reader.IsStartElement())
        {
            if (reader.GetAttribute("nil", Xsi) == "true")
            {
                args[reader.LocalName] = null;
                reader.Skip();
            }
            else
            {
                args[reader.LocalName] = reader.ReadElementContentAsString();
            }
        }

        return args;
    }

    private static string Text(Dictionary<string, string?> args, string name) => args[name] ?? string.Empty;

    private static uint UInt(Dictionary<string, string?> args, string name) => uint.Parse(Text(args, name), CultureInfo.InvariantCulture);

    private static byte[] Bytes(Dictionary<string, string?> args, string name) => Convert.FromBase64String(Text(args, name));

    private static void Expect(bool condition)
    {
        if (!condition)
        {
            throw new InvalidDataException("Unexpected framing record.");
        }
    }

    private static byte[] Read(Stream stream, int count)
    {
        var bytes = new byte[count];
        stream.ReadExactly(bytes);
        return bytes;
    }

    /// <summary>Framing sizes are 7-bit varints, low groups first.</summary>
    private static int ReadSize(Stream stream)
    {
        int size = 0, shift = 0, next;
        do
        {
            next = stream.ReadByte();
            Expect(next >= 0);
            size |= (next & 0x7F) << shift;
            shift += 7;
        }
        while ((next & 0x80) != 0);
        return size;
    }

    private static void WriteSize(Stream stream, int size)
    {
        for (; size >= 0x80; size >>= 7)
        {
            stream.WriteByte((byte)(size | 0x80));
        }

        stream.WriteByte((byte)size);
    }

    /// <summary>Writes <c>&lt;OpResponse xmlns="aa"&gt;</c> with the result and the outputs.</summary>
    private sealed class ResponseBodyWriter(string operation, string[] outputNames, object[] values) : BodyWriter(true)
    {
        protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
        {
            writer.WriteStartElement(operation + "Response", HistorianNamespace);
            for (var i = 0; i < values.Length; i++)
            {
                writer.WriteStartElement(i == 0 ? operation + "Result" : outputNames[i - 1], HistorianNamespace);
                switch (values[i])
                {
                    case byte[] bytes:
                        writer.WriteBase64(bytes, 0, bytes.Length);
                        break;
                    case bool flag:
                        writer.WriteValue(flag);
                        break;
                    case string text:
                        writer.WriteString(text);
                        break;
                    default:
                        writer.WriteString(Convert.ToString(values[i], CultureInfo.InvariantCulture));
                        break;
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
    }
}
