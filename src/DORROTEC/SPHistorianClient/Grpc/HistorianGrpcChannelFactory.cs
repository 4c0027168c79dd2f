/*
 * Builds the gRPC-Web connection to the historian. ResolveAddress picks the scheme, host and port
 * from the options. Create wraps an HttpClientHandler in a gRPC-Web text handler over HTTP/1.1,
 * opens a channel to that address and pairs it with per-call metadata.
 */
using Grpc.Core;
using Grpc.Net.Client;
using Grpc.Net.Client.Web;

namespace DORROTEC.SPHistorianClient.Grpc;

internal static class HistorianGrpcChannelFactory
{
    /// <summary>
    /// When Port is still DefaultPort, the gRPC default port is used instead, and any other port
    /// passes through unchanged.
    /// </summary>
    internal static int ResolvePort(HistorianClientOptions options) =>
        options.Port == HistorianClientOptions.DefaultPort
            ? HistorianClientOptions.DefaultGrpcPort
            : options.Port;

    internal static string ResolveAddress(HistorianClientOptions options)
    {
        var port = ResolvePort(options);
        if (options.GrpcUseTls)
        {
            // Under TLS, a non-empty ServerDnsIdentity replaces Host in the https URL.
            var host = !string.IsNullOrEmpty(options.ServerDnsIdentity) ? options.ServerDnsIdentity : options.Host;
            return $"https://{host}:{port}";
        }

        return $"http://{options.Host}:{port}";
    }

    public static HistorianGrpcConnection Create(HistorianClientOptions options)
    {
        var address = ResolveAddress(options);
        var inner = new HttpClientHandler();

        if (options.AllowUntrustedServerCertificate)
        {
            inner.ServerCertificateCustomValidationCallback = AcceptAnyCertificate;
        }

        // GrpcWebText sends base64-encoded gRPC-Web frames, which lets calls run over the HTTP/1.1
        // set here.
        var handler = new GrpcWebHandler(GrpcWebMode.GrpcWebText, inner)
        {
            HttpVersion = new Version(1, 1)
        };

        var channelOptions = new GrpcChannelOptions
        {
            HttpHandler = handler
        };

        var channel = GrpcChannel.ForAddress(address, channelOptions);
        // Built once here and kept on the connection for every call.
        var headers = new Metadata();

        if (options.Compression)
        {
            headers.Add("grpc-internal-encoding-request", "gzip");
        }

        return new HistorianGrpcConnection(channel, headers);
    }

    private static bool AcceptAnyCertificate(
        HttpRequestMessage request,
        System.Security.Cryptography.X509Certificates.X509Certificate2? certificate,
        System.Security.Cryptography.X509Certificates.X509Chain? chain,
        System.Net.Security.SslPolicyErrors errors) => true;
}
