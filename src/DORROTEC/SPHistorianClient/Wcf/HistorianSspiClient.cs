using System.Net;
using System.Net.Security;
using System.Security.Principal;

namespace DORROTEC.SPHistorianClient.Wcf;

internal readonly record struct HistorianSspiStepResult(byte[] Token, bool IsCompleted);

/// <summary>
/// Wraps one Negotiate/NTLM client-side handshake over the framed historian TCP protocol.
/// </summary>
/// <remarks>
/// <para>
/// Request flags: round 0 uses replay detect, sequence detect, confidentiality, connection and identify;
/// later rounds drop identify. <see cref="NextRequestFlags"/> always ORs in <c>ISC_REQ_ALLOCATE_MEMORY</c>.
/// </para>
/// </remarks>
internal sealed class HistorianSspiClient : IDisposable
{
    public const int IscReqReplayDetect = 0x04;
    public const int IscReqSequenceDetect = 0x08;
    public const int IscReqConfidentiality = 0x10;
    public const int IscReqConnection = 0x0800;
    public const int IscReqIdentify = 0x20000;
    public const int IscReqAllocateMemory = 0x0100;

    /// <summary>
    /// The OR of replay detect, sequence detect, confidentiality, connection and identify:
    /// 0x04|0x08|0x10|0x800|0x20000 = 0x2081C.
    /// </summary>
    public const int NativeFlagsRound0 = 0x2081C;
    /// <summary>
    /// The same as round 0 without identify: 0x2081C minus 0x20000 = 0x81C.
    /// </summary>
    public const int NativeFlagsRoundSubsequent = 0x81C;

    private readonly NegotiateAuthentication _auth;
    private int _roundIndex;
    private bool _disposed;

    /// <summary>
    /// Builds a client-side Negotiate/NTLM handshake object using the ambient credentials.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <c>AllowedImpersonationLevel = TokenImpersonationLevel.Identification</c> and
    /// <c>RequireMutualAuthentication = false</c> because the request-flag mask never sets
    /// <c>ISC_REQ_MUTUAL_AUTH</c>.
    /// </para>
    /// </remarks>
    public HistorianSspiClient(string targetName, string package = "Negotiate")
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(targetName);
        ArgumentException.ThrowIfNullOrWhiteSpace(package);
        _auth = new NegotiateAuthentication(new NegotiateAuthenticationClientOptions
        {
            Package = package,
            TargetName = targetName,
            // No explicit Credential — uses the ambient thread/process token.
            RequiredProtectionLevel = ProtectionLevel.EncryptAndSign,
            AllowedImpersonationLevel = TokenImpersonationLevel.Identification,
            RequireMutualAuthentication = false,
        });
    }

    /// <summary>Explicit-credential path.</summary>
    public HistorianSspiClient(string targetName, string domain, string userName, string password, string package = "Negotiate")
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(targetName);
        ArgumentException.ThrowIfNullOrWhiteSpace(userName);
        ArgumentException.ThrowIfNullOrWhiteSpace(package);
        _auth = new NegotiateAuthentication(new NegotiateAuthenticationClientOptions
        {
            Package = package,
            TargetName = targetName,
            Credential = new NetworkCredential(userName, password ?? string.Empty, domain ?? string.Empty),
            RequiredProtectionLevel = ProtectionLevel.EncryptAndSign,
            AllowedImpersonationLevel = TokenImpersonationLevel.Identification,
            RequireMutualAuthentication = false,
        });
    }

    /// <summary>The request flag mask the caller must use for the next outgoing SSPI payload.</summary>
    internal int NextRequestFlags => SelectRequestFlags(_roundIndex) | IscReqAllocateMemory;

    /// <summary>
    /// Any round other than 0, including a negative one, gets the later-round mask.
    /// </summary>
    public static int SelectRequestFlags(int roundIndex) => roundIndex == 0 ? NativeFlagsRound0 : NativeFlagsRoundSubsequent;

    public HistorianSspiStepResult Next(byte[] incoming)
    {
        ArgumentNullException.ThrowIfNull(incoming);
        ObjectDisposedException.ThrowIf(_disposed, this);
        // An empty incoming array is passed as null so the first call, which has no server token
        // yet, produces the initial client token.
        var token = _auth.GetOutgoingBlob(incoming.Length == 0 ? null : incoming, out var status);
        // The round advances before the status is checked, so it also advances when the handshake
        // throws; the flags from NextRequestFlags then follow the number of calls made.
        _roundIndex++;
        var completed = status switch
        {
            NegotiateAuthenticationStatusCode.Completed => true,
            NegotiateAuthenticationStatusCode.ContinueNeeded => false,
            _ => throw new InvalidOperationException($"Negotiate handshake failed: {status}"),
        };
        // A null token becomes an empty array, so callers never receive null, even when the
        // handshake has completed.
        return new HistorianSspiStepResult(token ?? [], completed);
    }

    public void Dispose()
    {
        // Repeated Dispose calls are ignored, so the wrapped handshake is released only once.
        if (_disposed) return;
        _disposed = true;
        _auth.Dispose();
    }
}
