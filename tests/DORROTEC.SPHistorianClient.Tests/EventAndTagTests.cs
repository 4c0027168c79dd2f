using DORROTEC.SPHistorianClient.Models;
using Xunit;

namespace DORROTEC.SPHistorianClient.Tests;

[Collection(StandInCollection.Name)]
public sealed class EventAndTagTests
{
    private static readonly DateTime Start = new(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    [Fact]
    public async Task ReadEvents_ReturnsTheStoredEventsInsideTheWindow()
    {
        await using var client = new HistorianClient(StandInServer.Options());

        var events = await client.ReadEventsAsync(Start, Start.AddHours(1)).ToListAsync();

        Assert.Equal(["Alarm.Set", "Alarm.Clear", "Operator.Action"], events.Select(e => e.Type));
        var set = events[0];
        Assert.Equal(new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301"), set.Id);
        Assert.Equal((Start.AddMinutes(5), Start.AddMinutes(5).AddSeconds(1)), (set.EventTimeUtc, set.ReceivedTimeUtc));
        Assert.Equal(("Reactor.Temp", "Plant.Area1", (ushort)0), (set.SourceName, set.Namespace, set.RevisionVersion));
        Assert.Equal((500, "Temperature high", false), (set.Properties["priority"], set.Properties["message"], set.Properties["acked"]));
        Assert.Equal(1, events[1].RevisionVersion);
        // The last event's received time is the unset all-ones FILETIME: it falls back to the event time.
        Assert.Equal(Start.AddMinutes(30), events[2].ReceivedTimeUtc);
    }

    [Theory]
    [InlineData(HistorianTransport.RemoteTcpIntegrated)]
    [InlineData(HistorianTransport.RemoteTcpCertificate)]
    public async Task BrowseTagNames_ReturnsThePublishedNamesMatchingTheFilter(HistorianTransport transport)
    {
        await using var client = new HistorianClient(StandInServer.Options(transport));

        Assert.Equal(["Line1.Flow", "Line1.Level", "Line1.Pressure"], await client.BrowseTagNamesAsync("Line1.*").ToListAsync());
        Assert.Empty(await client.BrowseTagNamesAsync("NoSuch*").ToListAsync());
    }

    [Fact]
    public async Task GetTagMetadata_ReturnsTheStoredDefinition_AndNullForAnUnknownTag()
    {
        await using var client = new HistorianClient(StandInServer.Options(HistorianTransport.RemoteTcpIntegrated));

        var metadata = await client.GetTagMetadataAsync("Reactor.Temp");

        Assert.Equal(new HistorianTagMetadata("Reactor.Temp", 1, HistorianDataType.Double, "Reactor temperature", "degC", 0, 500), metadata);
        Assert.Null(await client.GetTagMetadataAsync("No.Such.Tag"));
    }

    [Fact]
    public async Task EnsureTag_PublishesTheDefinition_AndDeleteTag_RemovesIt()
    {
        await using var client = new HistorianClient(StandInServer.Options(HistorianTransport.RemoteTcpIntegrated));
        var definition = new HistorianTagDefinition
        {
            TagName = "Test.Level", Description = "Tank level", EngineeringUnit = "m", DataType = HistorianDataType.Int4, MinEU = -10, MaxEU = 150,
        };

        Assert.True(await client.EnsureTagAsync(definition));
        Assert.Contains("Test.Level", await client.BrowseTagNamesAsync("Test.*").ToListAsync());
        var metadata = await client.GetTagMetadataAsync("Test.Level");
        Assert.Equal(("Tank level", "m", HistorianDataType.Int4, -10d, 150d), (metadata!.Description, metadata.EngineeringUnit, metadata.DataType, metadata.MinEng, metadata.MaxEng));
        Assert.True(await client.EnsureTagAsync(definition));
        Assert.Equal(metadata, await client.GetTagMetadataAsync("Test.Level"));

        Assert.True(await client.DeleteTagAsync("Test.Level"));
        Assert.Empty(await client.BrowseTagNamesAsync("Test.*").ToListAsync());
        Assert.Null(await client.GetTagMetadataAsync("Test.Level"));
        Assert.False(await client.DeleteTagAsync("Test.Level"));
    }

    [Fact]
    public async Task EnsureTag_WithATypeThatHasNoWireCode_ThrowsBeforeAnyCall()
    {
        await using var client = new HistorianClient(new HistorianClientOptions { Host = "localhost", Port = 1 });

        await Assert.ThrowsAsync<ProtocolEvidenceMissingException>(
            () => client.EnsureTagAsync(new HistorianTagDefinition { TagName = "Test.Wide", DataType = HistorianDataType.Int8 }));
    }
}
