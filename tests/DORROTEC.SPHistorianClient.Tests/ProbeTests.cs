/*
 * Checks HistorianClient's health and status calls against the shared StandInServer: probing,
 * connection status after a good open and after a failed open, store-and-forward status, system
 * parameter lookup, and the wire capture that an environment variable switches on. Each test
 * builds its own client from StandInServer.Options and disposes it asynchronously, so no client
 * state carries over between tests.
 */
using System.Text.Json;
using DORROTEC.SPHistorianClient.Wcf;
using Xunit;

namespace DORROTEC.SPHistorianClient.Tests;

/// <summary>
/// Tests in one xUnit collection run one at a time, so the process-wide environment variable that
/// the capture test sets cannot reach another test in this collection while it is set.
/// </summary>
[Collection(StandInCollection.Name)]
public sealed class ProbeAndStatusTests
{
    [Fact]
    public async Task Probe_IsTrueAgainstTheServer_AndThrowsWhenNothingListens()
    {
        await using var client = new HistorianClient(StandInServer.Options());
        // This client points at localhost port 1, where the test expects no listener, and
        // ProbeAsync must then throw rather than return false.
        await using var unreachable = new HistorianClient(new HistorianClientOptions { Host = "localhost", Port = 1 });

        Assert.True(await client.ProbeAsync());
        await Assert.ThrowsAnyAsync<Exception>(() => unreachable.ProbeAsync());
    }

    [Fact]
    public async Task GetConnectionStatus_IsConnectedWhenTheOpenSucceeds()
    {
        await using var client = new HistorianClient(StandInServer.Options(HistorianTransport.RemoteTcpCertificate));

        var status = await client.GetConnectionStatusAsync();

        Assert.Equal(("localhost", true, false, string.Empty), (status.ServerName, status.ConnectedToServer, status.ErrorOccurred, status.Error));
    }

    [Fact]
    public async Task GetConnectionStatus_ReportsTheErrorWhenTheOpenFails()
    {
        await using var client = new HistorianClient(StandInServer.Options(password: "wrong"));

        var status = await client.GetConnectionStatusAsync();

        Assert.Equal((false, true), (status.ConnectedToServer, status.ErrorOccurred));
        // Error holds the exception type name, a colon, then the message, so the check matches on
        // that prefix.
        Assert.StartsWith("InvalidOperationException: Credential token round", status.Error);
    }

    [Fact]
    public async Task GetStoreForwardStatus_ReportsStoreForwardOffForTheHost()
    {
        await using var client = new HistorianClient(StandInServer.Options());

        var status = await client.GetStoreForwardStatusAsync();

        Assert.Equal(("localhost", false, false, false, false), (status.ServerName, status.Pending, status.ErrorOccurred, status.DataStored, status.Storing));
    }

    [Fact]
    public async Task GetSystemParameter_ReturnsTheServersValue_AndNullForAnUnknownName()
    {
        await using var client = new HistorianClient(StandInServer.Options(HistorianTransport.RemoteTcpIntegrated));

        Assert.Equal("2020.406", await client.GetSystemParameterAsync("HistorianVersion"));
        Assert.Null(await client.GetSystemParameterAsync("NoSuchParameter"));
    }

    [Fact]
    public async Task WireCapture_AppendsOneJsonLinePerRequestAndReplyBody_OnlyWhileEnabled()
    {
        await using var client = new HistorianClient(StandInServer.Options());
        var path = Path.Combine(Path.GetTempPath(), $"capture-{Guid.NewGuid():N}.jsonl");
        // Only this environment variable turns capture on, and it is set around the first call
        // alone; the finally clears it even if the call throws.
        Environment.SetEnvironmentVariable(HistorianWcfMessageCaptureBehavior.CapturePathEnvVar, path);
        try
        {
            await client.GetSystemParameterAsync("HistorianVersion");
        }
        finally
        {
            Environment.SetEnvironmentVariable(HistorianWcfMessageCaptureBehavior.CapturePathEnvVar, null);
        }

        // The file is read and deleted before the second call, and capture is off by then, so the
        // last assert requires that the file is not written again.
        var records = File.ReadAllLines(path).Select(line => JsonDocument.Parse(line).RootElement).ToList();
        File.Delete(path);
        await client.GetSystemParameterAsync("HistorianVersion");

        Assert.Contains(records, r => r.GetProperty("phase").GetString() == "SDK.WriteMessage.Body" && r.GetProperty("action").GetString() == "aa/Hist/Open2");
        Assert.Contains(records, r => r.GetProperty("phase").GetString() == "SDK.ReadMessage.Body" && r.GetProperty("action").GetString() == "aa/Hist/Open2Response");
        // Each record's byte_length must equal the length of its base64 body once decoded.
        Assert.All(records, r => Assert.Equal(r.GetProperty("byte_length").GetInt32(), Convert.FromBase64String(r.GetProperty("base64").GetString()!).Length));
        Assert.False(File.Exists(path));
    }
}
