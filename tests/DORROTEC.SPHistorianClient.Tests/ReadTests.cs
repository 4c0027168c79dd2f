/*
 * Exercises HistorianClient's read calls against StandInServer's known tags over the different
 * transports: raw reads with range and count limits, per-interval aggregates, interpolated reads
 * at given times, whole-range block reads, and failures raised by the server or by argument
 * checks. Every expected value follows from the linear Reactor.Temp series described on the class,
 * so each number can be worked out by hand.
 */
using DORROTEC.SPHistorianClient.Models;
using Xunit;

namespace DORROTEC.SPHistorianClient.Tests;

/// <summary>
/// Reactor.Temp in the stand-in's data file holds 20 + n at 2026-01-01T00:00:00Z + 10 s × n, for n = 0..360.
/// </summary>
[Collection(StandInCollection.Name)]
public sealed class ReadTests
{
    private const string Tag = "Reactor.Temp";
    private static readonly DateTime Start = new(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    [Theory]
    [InlineData(HistorianTransport.LocalPipe)]
    [InlineData(HistorianTransport.RemoteTcpIntegrated)]
    [InlineData(HistorianTransport.RemoteTcpCertificate)]
    [InlineData(HistorianTransport.RemoteGrpc)]
    public async Task ReadRaw_ReturnsStoredSamplesInRangeInOrder(HistorianTransport transport)
    {
        await using var client = new HistorianClient(StandInServer.Options(transport));

        // The range from 15 s to 55 s covers n = 2..5, which are the samples at 20, 30, 40 and 50
        // s with values 22 to 25, so the limit of 10 is never reached.
        var samples = await client.ReadRawAsync(Tag, Start.AddSeconds(15), Start.AddSeconds(55), 10).ToListAsync();

        Assert.Equal([Start.AddSeconds(20), Start.AddSeconds(30), Start.AddSeconds(40), Start.AddSeconds(50)], samples.Select(s => s.TimestampUtc));
        Assert.Equal([22d, 23d, 24d, 25d], samples.Select(s => s.NumericValue!.Value));
    }

    [Fact]
    public async Task ReadRaw_WithIntegratedSecurity_SignsInWithTheAmbientAccount_AndStopsAtMaxValues()
    {
        await using var client = new HistorianClient(StandInServer.Options(integratedSecurity: true));

        // The minute from Start holds seven samples, n = 0..6, but a maxValues of 2 cuts the
        // result down to the first two, 20 and 21.
        var samples = await client.ReadRawAsync(Tag, Start, Start.AddMinutes(1), 2).ToListAsync();

        Assert.Equal([20d, 21d], samples.Select(s => s.NumericValue!.Value));
    }

    [Fact]
    public async Task ReadRaw_OfAnUnknownTag_FailsWithTheServersRefusal()
    {
        await using var client = new HistorianClient(StandInServer.Options());

        // ReadRawAsync returns a lazy sequence, so the refusal only shows once ToListAsync
        // enumerates it; AsTask turns the ValueTask into the Task that ThrowsAsync expects.
        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => client.ReadRawAsync("No.Such.Tag", Start, Start.AddMinutes(1), 10).ToListAsync().AsTask());
        Assert.StartsWith("StartQuery2 failed", error.Message);
    }

    [Fact]
    public async Task ReadRaw_WithWrongPassword_FailsWithTheServersRefusal()
    {
        await using var client = new HistorianClient(StandInServer.Options(password: "wrong"));

        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => client.ReadRawAsync(Tag, Start, Start.AddMinutes(1), 10).ToListAsync().AsTask());
        Assert.Contains("rejected", error.Message);
    }

    [Theory]
    [InlineData(HistorianTransport.LocalPipe)]
    [InlineData(HistorianTransport.RemoteGrpc)]
    public async Task ReadAggregate_ReturnsOneRowPerInterval_WithTheServersValue(HistorianTransport transport)
    {
        await using var client = new HistorianClient(StandInServer.Options(transport));

        var rows = await client.ReadAggregateAsync(Tag, Start, Start.AddMinutes(2), RetrievalMode.TimeWeightedAverage, TimeSpan.FromMinutes(1)).ToListAsync();

        Assert.Equal([Start, Start.AddMinutes(1)], rows.Select(r => r.StartTimeUtc));
        Assert.Equal([Start.AddMinutes(1), Start.AddMinutes(2)], rows.Select(r => r.EndTimeUtc));
        // The series rises by 1 every 10 s, so its time-weighted average over a minute equals its
        // midpoint value: 20 + 3 = 23 for the first minute and 26 + 3 = 29 for the second.
        // Rounding to six places absorbs floating-point error.
        Assert.Equal([23d, 29d], rows.Select(r => Math.Round(r.Value, 6)));
        Assert.All(rows, r => Assert.Equal((RetrievalMode.TimeWeightedAverage, TimeSpan.FromMinutes(1)), (r.RetrievalMode, r.Resolution)));
    }

    [Theory]
    [InlineData(HistorianTransport.RemoteTcpCertificate)]
    [InlineData(HistorianTransport.RemoteGrpc)]
    public async Task ReadAtTime_ReturnsOneInterpolatedSamplePerRequestedTime(HistorianTransport transport)
    {
        await using var client = new HistorianClient(StandInServer.Options(transport));

        // Line1.Flow holds 12.5 at Start and 13 at Start + 15 min, where its slope turns.
        var samples = await client.ReadAtTimeAsync("Line1.Flow", [Start.AddMinutes(7.5), Start.AddMinutes(15)]);

        Assert.Equal([Start.AddMinutes(7.5), Start.AddMinutes(15)], samples.Select(s => s.TimestampUtc));
        // 7.5 min lies halfway between the samples of 12.5 and 13, so the interpolated value is
        // 12.75, while 15 min falls exactly on a stored sample.
        Assert.Equal([12.75, 13d], samples.Select(s => s.NumericValue!.Value));

        // A time of unspecified kind, as parsed values carry, names that UTC instant on a host east of UTC too.
        Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
        // TimeZoneInfo caches the local zone, so the cache is cleared after TZ is changed and
        // again after it is restored.
        TimeZoneInfo.ClearCachedData();
        try
        {
            // If the client treated an unspecified time as local, on this UTC+9 host the request
            // would land nine hours early; the asserts require the same instant and value as the
            // UTC request above.
            var sample = Assert.Single(await client.ReadAtTimeAsync("Line1.Flow", [DateTime.SpecifyKind(Start.AddMinutes(7.5), DateTimeKind.Unspecified)]));
            Assert.Equal((Start.AddMinutes(7.5), 12.75), (sample.TimestampUtc, sample.NumericValue!.Value));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", null);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public async Task ReadBlocks_ReturnsEveryRawSampleOfTheRange_AcrossResultPages()
    {
        await using var client = new HistorianClient(StandInServer.Options());

        var block = Assert.Single(await client.ReadBlocksAsync(Tag, Start, Start.AddHours(1)).ToListAsync());

        Assert.Equal((Tag, Start, Start.AddHours(1)), (block.TagName, block.StartTimeUtc, block.EndTimeUtc));
        // One hour in 10 s steps gives n = 0..360, which is 361 samples with both ends included,
        // so the block must hold 20 through 380.
        Assert.Equal(Enumerable.Range(0, 361).Select(n => 20d + n), block.Samples.Select(s => s.NumericValue!.Value));
    }

    [Fact]
    public async Task Reads_RejectBadArguments_BeforeAnyCall()
    {
        // The checks throw at the call, before any request reaches the stand-in's live pipe.
        await using var client = new HistorianClient(new HistorianClientOptions { Host = "localhost", Port = 1 });

        // Assert.Throws rather than ThrowsAsync shows that each check fires when the method is
        // called, before any enumeration, for an end before the start, a maxValues of 0 and a zero
        // resolution.
        Assert.Throws<ArgumentException>(() => client.ReadRawAsync(Tag, Start.AddMinutes(1), Start, 10));
        Assert.Throws<ArgumentOutOfRangeException>(() => client.ReadRawAsync(Tag, Start, Start.AddMinutes(1), 0));
        Assert.Throws<ArgumentOutOfRangeException>(() => client.ReadAggregateAsync(Tag, Start, Start.AddMinutes(1), RetrievalMode.Interpolated, TimeSpan.Zero));
        // An empty list of times gives an empty result instead of an exception.
        Assert.Empty(await client.ReadAtTimeAsync(Tag, []));
    }
}
