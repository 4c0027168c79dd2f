/*
 * Fetches tag names and per-tag metadata from a historian server over WCF NetTcp. Every tag call
 * runs inside a WcfRetrievalSession, which opens a history channel, calls OpenConnection2 to get a
 * handle, and then opens a separate retrieval channel whose operations take that handle. The async
 * entry points wrap the blocking WCF calls in Task.Run. Disposing the session closes the server
 * handle through the history channel before it tears down the channels and factories, so every
 * retrieval call must finish before the session is disposed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using DORROTEC.SPHistorianClient.Models;
using DORROTEC.SPHistorianClient.Wcf.Contracts;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Tag browse (<c>GetLikeTagnames</c>) and per-tag metadata
/// (<c>GetTagInfoFromName</c>). Both ops run on <c>IRetrievalServiceContract2</c>
/// over the NetTcp <c>Retr</c> endpoint. This helper first opens the history
/// endpoint (<c>Hist-Integrated</c>, or <c>HistCert</c> for the certificate
/// transport), calls <c>OpenConnection2</c> with a minimal envelope to obtain a
/// handle, then runs the tag-metadata op against the handle.
/// </summary>
/// <remarks>
/// Authentication requires either <c>IntegratedSecurity=true</c> (Windows over
/// NetTcp) OR an explicit <c>UserName</c>+<c>Password</c>. Tag browse / metadata
/// is NOT anonymous.
/// </remarks>
internal static class HistorianWcfTagClient
{
    /// <summary>
    /// The whole name list is fetched on a pool thread before the first name is yielded. The token
    /// can stop the task from starting and is checked between yielded names, but it does not
    /// interrupt WCF calls already in progress.
    /// </summary>
    public static async IAsyncEnumerable<string> BrowseTagNamesAsync(
        HistorianClientOptions options,
        string filter,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var names = await Task.Run(() => BrowseTagNames(options, filter), cancellationToken).ConfigureAwait(false);
        foreach (var name in names)
        {
            // Checked before each yield, so a caller that cancels mid-enumeration gets
            // OperationCanceledException instead of the remaining names.
            cancellationToken.ThrowIfCancellationRequested();
            yield return name;
        }
    }

    /// <summary>
    /// The token only stops the task from starting. The result is null when the server returns a
    /// non-zero code or an empty response; parse and data-type errors still surface as exceptions.
    /// </summary>
    public static Task<HistorianTagMetadata?> GetTagMetadataAsync(
        HistorianClientOptions options,
        string tag,
        CancellationToken cancellationToken)
        => Task.Run(() => GetTagMetadata(options, tag), cancellationToken);

    /// <summary>
    /// The search has two phases on the same handle. StartLikeTagNameSearch registers the pattern,
    /// then GetLikeTagnames is called page by page until moreData is false, so the start call must
    /// come first.
    /// </summary>
    private static IReadOnlyList<string> BrowseTagNames(HistorianClientOptions options, string filter)
    {
        using var session = WcfRetrievalSession.Open(options);

        var returnCode = session.RetrievalChannel.StartLikeTagNameSearch(
            session.Handle,
            NormalizeLikeFilter(filter),
            tagType: 0,
            isNotLike: false);
        if (returnCode != 0)
        {
            throw new InvalidOperationException(
                $"StartLikeTagNameSearch failed with return code {returnCode}.");
        }

        var names = new List<string>();
        bool moreData;
        // A do-while always fetches at least one page, even when the search matches nothing.
        do
        {
            returnCode = session.RetrievalChannel.GetLikeTagnames(
                session.Handle, out var buffer, out var bufferSize, out moreData);
            if (returnCode != 0)
            {
                throw new InvalidOperationException(
                    $"GetLikeTagnames failed with return code {returnCode}.");
            }

            // Guards against a reply whose declared size disagrees with the bytes received, before
            // the buffer is parsed.
            if (buffer.Length != bufferSize)
            {
                throw new InvalidDataException(
                    "GetLikeTagnames returned a buffer size that does not match the byte array length.");
            }

            // Names are appended in page order; names repeated across pages are not removed.
            names.AddRange(HistorianTagQueryProtocol.ParseGetLikeTagNamesResponse(buffer));
        }
        while (moreData);

        return names;
    }

    private static HistorianTagMetadata? GetTagMetadata(HistorianClientOptions options, string tag)
    {
        using var session = WcfRetrievalSession.Open(options);

        var returnCode = session.RetrievalChannel.GetTagInfoFromName(
            session.Handle, tag, out _, out var tagInfoResponse);
        if (returnCode != 0)
        {
            // A non-zero return code (e.g. tag not found or no permission) is
            // surfaced as null rather than thrown.
            return null;
        }

        if (tagInfoResponse.Length == 0)
        {
            return null;
        }

        // A descriptor that MapDataType does not recognise throws ProtocolEvidenceMissingException
        // from here, so an unknown type fails the whole call instead of returning null.
        var parsed = HistorianTagQueryProtocol.ParseGetTagInfoFromNameResponse(tagInfoResponse);

        return new HistorianTagMetadata(
            Name: parsed.TagName,
            Key: parsed.TagKey,
            DataType: MapDataType(parsed.NativeDataTypeDescriptor),
            Description: parsed.Description,
            EngineeringUnit: parsed.EngineeringUnit,
            MinEng: parsed.MinEU,
            MaxEng: parsed.MaxEU);
    }

    /// <summary>
    /// Opens a session for one tag and throws, rather than returning null, when the info call fails
    /// or returns no bytes.
    /// </summary>
    internal static HistorianTagInfoResponse GetTagInfoForDescriptorProbe(
        HistorianClientOptions options,
        string tag)
    {
        using var session = WcfRetrievalSession.Open(options);
        return GetTagInfoForDescriptorProbe(session, tag);
    }

    /// <summary>
    /// Opens ONE session and returns each tag's raw <c>GetTagInfoFromName</c>
    /// response bytes. A null value marks a tag whose info call failed; an
    /// empty array is never returned — those are normalized to null.
    /// </summary>
    internal static IReadOnlyDictionary<string, byte[]?> GetTagInfoRawBytesForProbe(
        HistorianClientOptions options,
        IEnumerable<string> tags)
    {
        // An ordinal comparer keeps "Tag" and "tag" as separate keys. A tag listed twice is
        // queried twice, and the later result replaces the earlier one. An empty tag list still
        // opens and closes a session and returns an empty dictionary.
        var results = new Dictionary<string, byte[]?>(StringComparer.Ordinal);
        using var session = WcfRetrievalSession.Open(options);
        foreach (var tag in tags)
        {
            try
            {
                var returnCode = session.RetrievalChannel.GetTagInfoFromName(
                    session.Handle, tag, out _, out var bytes);
                // For example, return code 0 with zero bytes gives null, and so does a non-zero
                // code with any byte count.
                results[tag] = returnCode == 0 && bytes.Length != 0 ? bytes : null;
            }
            catch
            {
                // Any exception for one tag is recorded as null so that the loop can go on to the
                // next tag.
                results[tag] = null;
            }
        }

        return results;
    }

    /// <summary>
    /// Opens ONE session and fetches <c>GetTagInfoFromName</c> for every tag,
    /// returning each tag's parsed response. A null value marks a tag whose info
    /// call failed.
    /// </summary>
    internal static IReadOnlyDictionary<string, HistorianTagInfoResponse?> GetTagInfosForDescriptorProbe(
        HistorianClientOptions options,
        IEnumerable<string> tags)
    {
        // Same contract as the raw-bytes probe, except that parse failures from the private
        // overload also become null.
        var results = new Dictionary<string, HistorianTagInfoResponse?>(StringComparer.Ordinal);
        using var session = WcfRetrievalSession.Open(options);
        foreach (var tag in tags)
        {
            try
            {
                results[tag] = GetTagInfoForDescriptorProbe(session, tag);
            }
            catch
            {
                // Per-tag resilience: one bad tag must not discard the response
                // already obtained for the others.
                results[tag] = null;
            }
        }

        return results;
    }

    /// <summary>
    /// Throws on a non-zero code or an empty response. The single-tag probe passes that exception
    /// to its caller, while the batch probe turns it into a null entry.
    /// </summary>
    private static HistorianTagInfoResponse GetTagInfoForDescriptorProbe(
        WcfRetrievalSession session,
        string tag)
    {
        var returnCode = session.RetrievalChannel.GetTagInfoFromName(
            session.Handle, tag, out _, out var bytes);
        if (returnCode != 0 || bytes.Length == 0)
        {
            throw new InvalidOperationException(
                $"GetTagInfoFromName({tag}) returned code {returnCode}, {bytes.Length} bytes.");
        }

        return HistorianTagQueryProtocol.ParseGetTagInfoFromNameResponse(bytes);
    }

    /// <summary>
    /// Turns '*' wildcards into SQL LIKE '%', so "Tank*Level*" becomes "Tank%Level%". A null filter
    /// throws NullReferenceException from Replace.
    /// </summary>
    internal static string NormalizeLikeFilter(string filter)
        => filter == "*" ? "%" : filter.Replace('*', '%');

    /// <summary>
    /// Maps the 4-byte native data-type descriptor to <see cref="HistorianDataType"/>.
    /// Validates that the descriptor is 4 bytes long, starts with <c>0x03</c> and has
    /// its second byte in <c>{0xC3, 0xC7, 0xCF}</c>, then maps the trailing data-type
    /// byte. Unknown bytes throw <see cref="ProtocolEvidenceMissingException"/> rather
    /// than being silently defaulted.
    /// </summary>
    internal static HistorianDataType MapDataType(byte[] nativeDataTypeDescriptor)
    {
        // Only the length and the first two bytes are validated; the third byte is never checked.
        // For example, 03 C7 00 21 passes and maps to Double, while 04 C7 00 21 fails here.
        var looksLikeNative =
            nativeDataTypeDescriptor is { Length: 4 }
            && nativeDataTypeDescriptor[0] == 0x03
            && nativeDataTypeDescriptor[1] is 0xC3 or 0xC7 or 0xCF;

        if (!looksLikeNative)
        {
            throw new ProtocolEvidenceMissingException(
                "GetTagInfoFromName data type descriptor " + Convert.ToHexString(nativeDataTypeDescriptor));
        }

        // Only the fourth byte selects the type, and both 0x02 and 0x81 give Int1. Any value not
        // listed throws, with the full descriptor in hex in the message.
        return nativeDataTypeDescriptor[3] switch
        {
            0x01 => HistorianDataType.Float,
            0x02 => HistorianDataType.Int1,
            0x03 => HistorianDataType.SingleByteString,
            0x04 => HistorianDataType.Event,
            0x05 => HistorianDataType.Structure,
            0x08 => HistorianDataType.UInt1,
            0x09 => HistorianDataType.UInt2,
            0x10 => HistorianDataType.Guid,
            0x11 => HistorianDataType.UInt4,
            0x18 => HistorianDataType.FileTime,
            0x19 => HistorianDataType.Int8,
            0x21 => HistorianDataType.Double,
            0x29 => HistorianDataType.Int2,
            0x31 => HistorianDataType.Int4,
            0x39 => HistorianDataType.UInt8,
            0x43 => HistorianDataType.DoubleByteString,
            0x81 => HistorianDataType.Int1,
            _ => throw new ProtocolEvidenceMissingException(
                "GetTagInfoFromName data type descriptor " + Convert.ToHexString(nativeDataTypeDescriptor)),
        };
    }

    // ---- Shared session: OpenConnection2 + retrieval transport ----

    /// <summary>
    /// One <c>IHistoryServiceContract2</c> + <c>IRetrievalServiceContract2</c> NetTcp
    /// session with <c>OpenConnection2</c> completed against a minimal envelope.
    /// Exposes the retrieval channel + handle so tag-metadata and browse calls can
    /// reuse the same connection.
    /// </summary>
    private sealed class WcfRetrievalSession : IDisposable
    {
        /// <summary>
        /// The history factory and channel stay alive for the whole session because Dispose closes
        /// the server handle through the history channel.
        /// </summary>
        private readonly ChannelFactory<IHistoryServiceContract2> _historyFactory;
        private readonly IHistoryServiceContract2 _historyChannel;
        private readonly ChannelFactory<IRetrievalServiceContract2> _retrievalFactory;

        /// <summary>
        /// Private, so a session comes only from Open, with a handle that OpenConnection2 has
        /// already issued.
        /// </summary>
        private WcfRetrievalSession(
            ChannelFactory<IHistoryServiceContract2> historyFactory,
            IHistoryServiceContract2 historyChannel,
            ChannelFactory<IRetrievalServiceContract2> retrievalFactory,
            IRetrievalServiceContract2 retrievalChannel,
            uint handle)
        {
            _historyFactory = historyFactory;
            _historyChannel = historyChannel;
            _retrievalFactory = retrievalFactory;
            RetrievalChannel = retrievalChannel;
            Handle = handle;
        }

        public IRetrievalServiceContract2 RetrievalChannel { get; }

        public uint Handle { get; }

        /// <summary>
        /// The order is: validate auth, open the history factory and channel, run OpenConnection2,
        /// then open the retrieval factory and channel. Each object is held in a nullable local so
        /// that the catch block can release whatever was created before a failure.
        /// </summary>
        public static WcfRetrievalSession Open(HistorianClientOptions options)
        {
            ValidateSupportedAuth(options);

            // The certificate transport uses the certificate binding and the HistoryCertificate
            // service together with ServerDnsIdentity. Every other transport uses the Windows
            // binding and the HistoryIntegrated service with no DNS identity.
            var (binding, endpoint) = options.Transport == HistorianTransport.RemoteTcpCertificate
                ? (
                    HistorianWcfBindingFactory.CreateMdasNetTcpCertificateBinding(options.RequestTimeout, 67_108_864L),
                    HistorianWcfBindingFactory.CreateEndpointAddress(options.Host, options.Port, HistorianWcfServiceNames.HistoryCertificate, options.ServerDnsIdentity))
                : (
                    HistorianWcfBindingFactory.CreateMdasNetTcpWindowsBinding(options.RequestTimeout, 67_108_864L),
                    HistorianWcfBindingFactory.CreateEndpointAddress(options.Host, options.Port, HistorianWcfServiceNames.HistoryIntegrated, null));

            ChannelFactory<IHistoryServiceContract2>? historyFactory = null;
            IHistoryServiceContract2? historyChannel = null;
            ChannelFactory<IRetrievalServiceContract2>? retrievalFactory = null;
            IRetrievalServiceContract2? retrievalChannel = null;
            // Assigned only after OpenConnection2 succeeds and its output parses, so the catch
            // block closes a server handle only when one was actually issued.
            HistorianLegacyOpen2Output? issuedOpen = null;
            try
            {
                historyFactory = new ChannelFactory<IHistoryServiceContract2>(binding, endpoint);
                HistorianWcfClientCredentialsHelper.Configure(historyFactory, options);
                // The impersonation level applies only to the Windows binding. The shared credentials
                // helper above sets the explicit Windows credential for every transport.
                if (options.Transport != HistorianTransport.RemoteTcpCertificate)
                {
                    historyFactory.Credentials.Windows.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
                }

                // The factory and the channel are opened explicitly, so connection and
                // authentication failures surface here, inside the try, and not on the first
                // operation.
                historyFactory.Open();
                historyChannel = historyFactory.CreateChannel();
                ((IClientChannel)historyChannel).Open();

                var openRequest = BuildOpen2Buffer(options);
                var opened = historyChannel.OpenConnection2(
                    ref openRequest,
                    out var output,
                    out var nativeData);

                // Success needs both the true return value and parsable output. On failure, the
                // native error code is read from nativeData, and the message says "unknown" when
                // it cannot be parsed.
                var parsedOpen = HistorianOpen2Protocol.TryReadLegacyOpen2Output(output);
                if (!opened || parsedOpen is null)
                {
                    var nativeError = HistorianOpen2Protocol.TryReadNativeError(nativeData);
                    var errorCode = nativeError?.Code.ToString(CultureInfo.InvariantCulture) ?? "unknown";
                    throw new InvalidOperationException(
                        $"OpenConnection2 failed for tag browse; native error code {errorCode}.");
                }

                issuedOpen = parsedOpen;

                // The retrieval side always uses the plain MdasNetTcp binding and the Retrieval
                // service with no DNS identity, whatever the transport, and its credentials are
                // configured in the same way as the history side.
                retrievalFactory = new ChannelFactory<IRetrievalServiceContract2>(
                    HistorianWcfBindingFactory.CreateMdasNetTcpBinding(options.RequestTimeout, 67_108_864L),
                    HistorianWcfBindingFactory.CreateEndpointAddress(options.Host, options.Port, HistorianWcfServiceNames.Retrieval, null));
                HistorianWcfClientCredentialsHelper.Configure(retrievalFactory, options);
                retrievalFactory.Open();
                retrievalChannel = retrievalFactory.CreateChannel();
                ((IClientChannel)retrievalChannel).Open();

                // From here on, the session owns all four objects and the handle, and its Dispose
                // releases them.
                return new WcfRetrievalSession(historyFactory, historyChannel, retrievalFactory, retrievalChannel, parsedOpen.Handle);
            }
            catch
            {
                // A handle the server issued is closed while the history channel still works.
                if (issuedOpen is not null)
                {
                    // The null-forgiving operator holds because issuedOpen is set only after
                    // historyChannel has been created.
                    HistorianWcfAuthChainHelper.CloseConnectionSafely(historyChannel!, issuedOpen.Handle);
                }

                // Objects are released in reverse order of creation; AbortOrClose ignores the ones
                // that are still null.
                AbortOrClose(retrievalChannel);
                AbortOrClose(retrievalFactory);
                AbortOrClose(historyChannel);
                AbortOrClose(historyFactory);
                // Rethrows the original exception once cleanup is done, so callers see the real
                // cause.
                throw;
            }
        }

        /// <summary>
        /// The handle is closed first, while the history channel is still open; after that, the
        /// retrieval objects are released before the history objects.
        /// </summary>
        public void Dispose()
        {
            HistorianWcfAuthChainHelper.CloseConnectionSafely(_historyChannel, Handle);
            AbortOrClose(RetrievalChannel);
            AbortOrClose(_retrievalFactory);
            AbortOrClose(_historyChannel);
            AbortOrClose(_historyFactory);
        }

        /// <summary>
        /// Runs before any network work, so an options object with no credentials fails without
        /// opening a connection.
        /// </summary>
        private static void ValidateSupportedAuth(HistorianClientOptions options)
        {
            // Tag browse / metadata is NOT anonymous. Require either
            // IntegratedSecurity=true OR an explicit UserName+Password.
            var hasExplicitCredential = !string.IsNullOrEmpty(options.UserName)
                || !string.IsNullOrEmpty(options.Password);
            // The check passes if either UserName or Password is non-empty, or if
            // IntegratedSecurity is set.
            if (!options.IntegratedSecurity && !hasExplicitCredential)
            {
                throw new ProtocolEvidenceMissingException(
                    "Tag browse / metadata requires either IntegratedSecurity=true OR an explicit UserName + Password.");
            }
        }

        private static byte[] BuildOpen2Buffer(HistorianClientOptions options)
        {
            // Path.GetFileNameWithoutExtension returns null for a null ProcessPath, which makes
            // the fixed name the fallback.
            var process = Path.GetFileNameWithoutExtension(Environment.ProcessPath) ?? "DORROTEC.SPHistorianClient";
            // ClientHostName takes the configured server host, and ClientUserName takes the
            // process name, not an account name.
            var request = new HistorianOpen2Request(
                ClientHostName: options.Host,
                ClientUserName: process,
                ProcessId: (uint)Environment.ProcessId,
                ApplicationName: string.Empty,
                ClientIPAddress: Array.Empty<byte>(),
                ClientType: 4,
                ClientVersion: 11,
                InterfaceMode: HistorianWcfAuthChainHelper.NativeIntegratedReadOnlyConnectionMode,
                RevisionNamespace: HistorianMetadataNamespace.Empty);

            // The request is serialized in the legacy version-1 layout, and OpenConnection2
            // receives these bytes by reference.
            return HistorianOpen2Protocol.SerializeLegacyVersion1(request);
        }

        /// <summary>
        /// Objects that are null or are not ICommunicationObject are ignored. A faulted object is
        /// aborted, because Close on a faulted channel throws. If Close throws for any other
        /// reason, the object is aborted as a fallback.
        /// </summary>
        private static void AbortOrClose(object? communicationObject)
        {
            if (communicationObject is not ICommunicationObject channel)
            {
                return;
            }

            try
            {
                if (channel.State == CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
            catch
            {
                channel.Abort();
            }
        }
    }
}
