using System.Buffers.Binary;
using System.Diagnostics;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Helpers for the native SPHistorian binding's connection setup:
///
///   1. ValidateClientCredential × n rounds (token exchange via server push).
///
///   2. Building the native OpenConnection3 version 6 request with the ContextKey.
///
///   3. Parsing the OpenConnection response:
///      status byte + UInt32 client handle + 16-byte storage session id.
/// </summary>
internal static class HistorianNativeHandshake
{
    /// <summary>Credential blocks and version-6 serializers use this per-block element count.</summary>
    private const int CredentialBlockSizeBytes = 1026; // 513 UTF-16 elements (512 buffer units + null)

    /// <summary>
    /// The storage session id is optional, so five bytes is enough for a response to be accepted.
    /// </summary>
    private const int OpenConnectionMinResponseLength = 5; // 1 status + 4 client handle

    /// <summary>Maximum credential token exchange rounds before failing.</summary>
    private const int MaxTokenRounds = 8;

    private const string ClientNodeNameFallback = "DORROTEC.SPHistorianClient";
    private const string ClientDataSourceId = "2020.406.2652.2";
    private const string ClientDllVersionString = "2020.406.2652.2";
    private const byte NativeClientType = 4;
    private const byte NativeClientCommonInfoFormatVersion = 4;
    private const ushort NativeHcalVersion = 17;
    private const uint NativeClientVersionInt = 999999;
    private const ushort NativeOpen2ClientVersion = 9;

    /// <summary>
    /// Performs the credential token exchange through server push calls using the
    /// Negotiate security package.
    ///
    /// The <paramref name="exchange"/> delegate wraps the WCF channel call and returns a
    /// <see cref="TokenExchangeResult"/>; ServerOutput carries the raw round-response body.
    /// The exchange ends when the server no longer asks to continue, or when the local
    /// security context is complete and no further token was returned.
    /// </summary>
    public static void RunTokenRounds(
        TokenExchange exchange,
        Guid contextKey,
        HistorianClientOptions options,
        CancellationToken cancellationToken)
    {
        using var sspi = options.IntegratedSecurity
            ? new HistorianSspiClient(options.TargetSpn, "Negotiate")
            : new HistorianSspiClient(options.TargetSpn,
                ParseDomain(options.UserName),
                ParseUserName(options.UserName),
                options.Password,
                "Negotiate");

        // The server is sent the context key as an uppercase hyphenated GUID string, such as
        // "6B29FC40-CA47-1067-B31D-00DD010662DA".
        var handle = contextKey.ToString("D").ToUpperInvariant();
        var input = Array.Empty<byte>();

        for (var round = 0; round < MaxTokenRounds; round++)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var step = sspi.Next(input);
            var inboundToken = step.Token;
            // This runs before wrapping, so any change it makes to the token is included in the
            // bytes sent.
            HistorianWcfAuthenticationProtocol.TryApplyNativeNtlmNegotiateVersionFlag(inboundToken);
            var wrappedToken = HistorianWcfAuthenticationProtocol.WrapValidateClientCredentialToken(
                isFirstRound: round == 0,
                token: inboundToken);

            // Only round 0 is marked as the first round when the token is wrapped.
            var exchangeResult = exchange(handle, wrappedToken, round);
            var serverOutput = exchangeResult.ServerOutput ?? Array.Empty<byte>();
            var error = exchangeResult.Error ?? Array.Empty<byte>();

            if (!exchangeResult.Success)
            {
                // Server rejected the round.
                throw new InvalidOperationException(
                    $"Credential token round {round} rejected (errorLen={error.Length}).");
            }

            var validateResponse = HistorianWcfAuthenticationProtocol.TryReadValidateClientCredentialResponse(serverOutput);
            // An unreadable response is treated like a server request to stop, so the method
            // returns without throwing.
            if (validateResponse is null || !validateResponse.Continue)
            {
                // Server accepted the credentials and requested no further round.
                return;
            }

            input = validateResponse.Token;
            // Both conditions must hold to end here. A completed local context that still receives
            // a server token feeds it into the next round.
            if (step.IsCompleted && input.Length == 0)
                return;
        }

        // Reaching this point means all 8 rounds were used and the server still asked to continue.
        throw new InvalidOperationException(
            $"Credential token exchange exceeded {MaxTokenRounds} rounds without terminal success.");
    }

    /// <summary>
    /// Builds the native OpenConnection3 version 6 request:
    /// ContextKey Guid + a zeroed 1026-byte credential block + client common info + Open.
    /// </summary>
    public static byte[] BuildOpenConnection3Request(
        string host,
        Guid contextKey,
        uint connectionMode)
    {
        // The process name becomes the client node name, and the fixed fallback applies only when
        // that name is empty.
        var process = Process.GetCurrentProcess();
        var clientHostName = Environment.MachineName;
        var clientNodeName = string.IsNullOrEmpty(process.ProcessName) ? ClientNodeNameFallback : process.ProcessName;
        var open = new HistorianOpen2Request(
            ClientHostName: clientHostName,
            ClientUserName: string.Empty,
            ProcessId: checked((uint)process.Id),
            ApplicationName: string.Empty,
            ClientIPAddress: [],
            ClientType: NativeClientType,
            ClientVersion: NativeOpen2ClientVersion,
            InterfaceMode: connectionMode,
            RevisionNamespace: HistorianMetadataNamespace.Empty);
        var commonInfo = new HistorianClientCommonInfo(
            FormatVersion: NativeClientCommonInfoFormatVersion,
            ServerNodeName: clientHostName,
            ClientNodeName: clientNodeName,
            ProcessId: checked((uint)process.Id),
            HcalVersion: NativeHcalVersion,
            ProcessName: string.Empty,
            Proxy: string.Empty,
            DataSourceId: ClientDataSourceId,
            ShardId: Guid.Empty,
            ClientVersion: NativeClientVersionInt,
            ClientTimestamp: unchecked((ulong)DateTime.UtcNow.ToFileTimeUtc()),
            ClientDllVersion: ClientDllVersionString);

        // The credential block is passed in zeroed, 1026 bytes long.
        return HistorianOpen2Protocol.SerializeNativeOpenConnection3Version6(
            open,
            commonInfo,
            contextKey,
            new byte[CredentialBlockSizeBytes]);
    }

    /// <summary>
    /// Parses the OpenConnection response and returns the client handle and storage session id.
    /// Response layout:
    ///   byte[0]     = entry_is_still_valid
    ///   bytes[1:5]  = client handle (UInt32 LE)
    ///   bytes[5:21] = storage session id (16 bytes, when present)
    /// </summary>
    public static (uint ClientHandle, Guid StorageSessionId) ParseOpenConnectionResponse(
        ReadOnlySpan<byte> response)
    {
        if (response.Length < OpenConnectionMinResponseLength)
        {
            throw new InvalidOperationException(
                $"OpenConnection response too short (ResponseLen={response.Length}).");
        }

        // bytes[0] = entry_is_still_valid
        // bytes[1:5] = client handle (UInt32 LE)
        // bytes[5:21] = storage session id (16-byte Guid)
        var clientHandle = BinaryPrimitives.ReadUInt32LittleEndian(response[1..5]);

        // The session id bytes are passed to Guid(ReadOnlySpan<byte>) as sent.
        var sessionIdBytes = response.Length >= 21 ? response[5..21] : ReadOnlySpan<byte>.Empty;
        // Responses shorter than 21 bytes yield Guid.Empty instead of failing, so callers must
        // check for an empty id.
        var storageSessionId = sessionIdBytes.Length == 16 ? new Guid(sessionIdBytes) : Guid.Empty;

        return (clientHandle, storageSessionId);
    }

    private static string ParseDomain(string userName)
    {
        if (string.IsNullOrEmpty(userName)) return string.Empty;
        var backslash = userName.IndexOf('\\');
        // A leading backslash (index 0) counts as no domain. In that case ParseUserName returns
        // the whole string, including the backslash.
        return backslash > 0 ? userName[..backslash] : string.Empty;
    }

    private static string ParseUserName(string userName)
    {
        if (string.IsNullOrEmpty(userName)) return string.Empty;
        var backslash = userName.IndexOf('\\');
        return backslash > 0 ? userName[(backslash + 1)..] : userName;
    }

    internal delegate TokenExchangeResult TokenExchange(string handle, byte[] wrappedToken, int round);

    /// <summary>Result returned by a token-exchange round delegate.</summary>
    internal readonly record struct TokenExchangeResult(bool Success, byte[] ServerOutput, byte[] Error);
}
