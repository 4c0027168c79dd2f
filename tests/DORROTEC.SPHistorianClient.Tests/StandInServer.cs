using HistorianServer;
using Xunit;

namespace DORROTEC.SPHistorianClient.Tests;

/// <summary>
/// Starts the stand-in historian server (stubs/HistorianServer) once for every test that talks to a
/// server. Its sign-in reads the account from NTLM_USER_FILE (stubs/HistorianServer/users).
/// </summary>
public sealed class StandInServer : IAsyncLifetime
{
    public const int Port = 42568;
    public const int GrpcPort = 42565;

    private HistorianServerHost? _host;

    /// <summary>Options for the users file's account, or for the ambient one with integrated security.</summary>
    public static HistorianClientOptions Options(
        HistorianTransport transport = HistorianTransport.LocalPipe, string password = "secret", bool integratedSecurity = false) => new()
    {
        Host = "localhost",
        Port = transport == HistorianTransport.RemoteGrpc ? GrpcPort : Port,
        Transport = transport,
        IntegratedSecurity = integratedSecurity,
        UserName = integratedSecurity ? string.Empty : @"PLANT\op1",
        Password = integratedSecurity ? string.Empty : password,
        AllowUntrustedServerCertificate = true,
        RequestTimeout = TimeSpan.FromSeconds(20),
    };

    public async Task InitializeAsync()
        => _host = await HistorianServerHost.StartAsync(Port, GrpcPort, Path.Combine(AppContext.BaseDirectory, "historian-data.json"));

    public async Task DisposeAsync()
    {
        if (_host is not null)
        {
            await _host.DisposeAsync();
        }
    }
}

[CollectionDefinition(Name)]
public sealed class StandInCollection : ICollectionFixture<StandInServer>
{
    public const string Name = "stand-in server";
}
