using DORROTEC.SPHistorianClient.Models;

namespace DORROTEC.SPHistorianClient;

/// <summary>
/// SAHistorian connection options.
/// </summary>
public sealed class HistorianClientOptions
{
    /// <summary>
    /// Default Historian TCP port for the 2020 payload protocol.
    /// </summary>
    public const int DefaultPort = 32568;

    /// <summary>
    /// Default Historian endpoint-discovery port.
    /// </summary>
    public const int DefaultGrpcPort = 32565;

    /// <summary>
    /// Hostname or IP of the Historian server.
    /// </summary>
    public required string Host { get; init; }

    /// <summary>
    /// TCP port on the Historian server. Default <see cref="DefaultPort"/>.
    /// </summary>
    public int Port { get; init; } = DefaultPort;

    /// <summary>
    /// Whether to use Windows integrated security for session authentication. Default false.
    /// </summary>
    public bool IntegratedSecurity { get; init; }

    /// <summary>
    /// Username for session authentication when <see cref="IntegratedSecurity"/> is false.
    /// </summary>
    public string UserName { get; init; } = string.Empty;

    /// <summary>
    /// Password for session authentication when <see cref="IntegratedSecurity"/> is false.
    /// </summary>
    public string Password { get; init; } = string.Empty;

    /// <summary>
    /// Per-operation timeout. Default 30 seconds.
    /// </summary>
    public TimeSpan RequestTimeout { get; init; } = TimeSpan.FromSeconds(30);

    /// <summary>
    /// TCP connect timeout. Default 5 seconds.
    /// </summary>
    public TimeSpan ConnectTimeout { get; init; } = TimeSpan.FromSeconds(5);

    /// <summary>
    /// Whether to enable the Historian compression bit on negotiate. Default false; enable when the
    /// network path is constrained.
    /// </summary>
    public bool Compression { get; init; }

    /// <summary>
    /// Historian connection kind carried in the upper byte of ClientInterfaceVersion. Default Process.
    /// </summary>
    public HistorianConnectionKind ConnectionKind { get; init; } = HistorianConnectionKind.Process;

    /// <summary>
    /// Client network round-trip transport kind option.
    /// </summary>
    public HistorianTransport Transport { get; init; }

    /// <summary>
    /// Allows HTTPS/gRPC transports to accept an untrusted server certificate. Keep false for
    /// production deployments except when a controlled lab Historian requires self-signed TLS.
    /// </summary>
    public bool AllowUntrustedServerCertificate { get; init; }

    /// <summary>
    /// Optional TLS server DNS identity for HTTPS/gRPC transports. When null, Host is used.
    /// </summary>
    public string? ServerDnsIdentity { get; init; }

    /// <summary>
    /// Whether the HTTP negotiate URL should use HTTPS.
    /// </summary>
    public bool GrpcUseTls { get; init; }

    /// <summary>
    /// Requested SPN when Windows integrated security is enabled against non-default SAHistorian
    /// service identities.
    /// </summary>
    public string TargetSpn { get; init; } = "NT SERVICE\\aahClientAccessPoint";
}
