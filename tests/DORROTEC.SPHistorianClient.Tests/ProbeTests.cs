using Xunit;

namespace DORROTEC.SPHistorianClient.Tests;

[Collection(StandInCollection.Name)]
public sealed class ProbeTests
{
    [Fact]
    public async Task Probe_IsTrueAgainstTheServer()
    {
        await using var client = new HistorianClient(StandInServer.Options());
        Assert.True(await client.ProbeAsync());
    }
}
