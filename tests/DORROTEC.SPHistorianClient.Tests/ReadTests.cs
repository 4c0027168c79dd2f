using DORROTEC.SPHistorianClient.Models;
using Xunit;

namespace DORROTEC.SPHistorianClient.Tests;

[Collection(StandInCollection.Name)]
public sealed class ReadTests
{
    private static readonly DateTime Start = new(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    [Theory]
    [InlineData(HistorianTransport.LocalPipe)]
    [InlineData(HistorianTransport.RemoteTcpIntegrated)]
    [InlineData(HistorianTransport.RemoteTcpCertificate)]
    [InlineData(HistorianTransport.RemoteGrpc)]
    public async Task ReadRaw_ReturnsStoredSamplesInRangeInOrder_UpToMaxValues(HistorianTransport transport)
    {
        await using var client = new HistorianClient(StandInServer.Options(transport));

        var samples = await client.ReadRawAsync("Reactor.Temp", Start.AddSeconds(15), Start.AddMinutes(10), 5).ToListAsync();

        Assert.Equal([Start.AddSeconds(20), Start.AddSeconds(30), Start.AddSeconds(40), Start.AddSeconds(50), Start.AddSeconds(60)], samples.Select(s => s.TimestampUtc));
        Assert.Equal([22d, 23d, 24d, 25d, 26d], samples.Select(s => s.NumericValue!.Value));
    }
}
