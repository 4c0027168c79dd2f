// Stand-in historian server (not the real product): starts the net.tcp listener on 127.0.0.1, the Hist,
// Retr and Stat named pipes, and the gRPC-Web endpoint, all over one data store.
using System.IO.Pipes;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace HistorianServer;

public sealed class HistorianServerHost : IAsyncDisposable
{
    public static readonly string[] PipeNames = ["Hist", "Retr", "Stat"];

    private readonly CancellationTokenSource _stop = new();
    private readonly TcpListener _tcp;
    private readonly WebApplication _grpc;

    private HistorianServerHost(TcpListener tcp, WebApplication grpc)
    {
        _tcp = tcp;
        _grpc = grpc;
    }

    public static async Task<HistorianServerHost> StartAsync(int port, int grpcPort, string dataPath)
    {
        var store = HistorianStore.Load(dataPath);
        var framing = new NetFramingServer(store, CreateCertificate());

        var builder = WebApplication.CreateBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.ListenLocalhost(grpcPort, listen => listen.Protocols = HttpProtocols.Http1));
        builder.Services.AddGrpc();
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        app.UseGrpcWeb(new GrpcWebOptions { DefaultEnabled = true });
        app.MapGrpcService<HistoryGrpcService>();
        app.MapGrpcService<RetrievalGrpcService>();
        await app.StartAsync();

        var tcp = new TcpListener(IPAddress.Loopback, port);
        tcp.Start();
        var host = new HistorianServerHost(tcp, app);
        _ = host.AcceptTcpAsync(framing);
        foreach (var pipeName in PipeNames)
        {
            _ = host.AcceptPipeAsync(framing, pipeName);
        }

        return host;
    }

    /// <summary>Completes on Ctrl+C or SIGTERM.</summary>
    public Task WaitForShutdownAsync() => _grpc.WaitForShutdownAsync();

    public async ValueTask DisposeAsync()
    {
        _stop.Cancel();
        _tcp.Stop();
        await _grpc.DisposeAsync();
    }

    private async Task AcceptTcpAsync(NetFramingServer framing)
    {
        while (!_stop.IsCancellationRequested)
        {
            var client = await _tcp.AcceptTcpClientAsync(_stop.Token);
            _ = Task.Run(() => framing.ServeAsync(client.GetStream()));
        }
    }

    private async Task AcceptPipeAsync(NetFramingServer framing, string pipeName)
    {
        // On Linux a pipe is a Unix socket file; one left by an earlier run would block the name.
        File.Delete(Path.Combine(Path.GetTempPath(), "CoreFxPipe_" + pipeName));
        while (!_stop.IsCancellationRequested)
        {
            var pipe = new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
                PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            await pipe.WaitForConnectionAsync(_stop.Token);
            _ = Task.Run(() => framing.ServeAsync(pipe));
        }
    }

    /// <summary>Self-signed TLS certificate for localhost, made at start.</summary>
    private static X509Certificate2 CreateCertificate()
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("localhost");
        names.AddIpAddress(IPAddress.Loopback);
        request.CertificateExtensions.Add(names.Build());
        using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
    }
}
