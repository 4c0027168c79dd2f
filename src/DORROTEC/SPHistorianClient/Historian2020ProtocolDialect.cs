using DORROTEC.SPHistorianClient.Grpc;
using DORROTEC.SPHistorianClient.Models;
using DORROTEC.SPHistorianClient.Protocol;
using DORROTEC.SPHistorianClient.Wcf;

namespace DORROTEC.SPHistorianClient;

/// <summary>
/// Routes each read to its transport: RemoteGrpc reads go to the gRPC orchestrator, every other
/// transport's to the WCF orchestrator. Events and status calls always go over WCF.
/// </summary>
internal sealed class Historian2020ProtocolDialect
{
    private readonly HistorianClientOptions _options;
    private readonly HistorianGrpcReadOrchestrator _grpc;
    private readonly HistorianWcfReadOrchestrator _wcf;

    public Historian2020ProtocolDialect(HistorianClientOptions options)
    {
        _options = options ?? throw new ArgumentNullException(nameof(options));
        _grpc = new HistorianGrpcReadOrchestrator(options);
        _wcf = new HistorianWcfReadOrchestrator(options);
    }

    private bool UsesGrpc => _options.Transport == HistorianTransport.RemoteGrpc;

    public IAsyncEnumerable<HistorianSample> ReadRawAsync(
        string tag, DateTime startUtc, DateTime endUtc, int maxValues, CancellationToken cancellationToken)
        => UsesGrpc
            ? _grpc.ReadRawAsync(tag, startUtc, endUtc, maxValues, cancellationToken)
            : _wcf.ReadRawAsync(tag, startUtc, endUtc, maxValues, cancellationToken);

    public IAsyncEnumerable<HistorianAggregateSample> ReadAggregateAsync(
        string tag, DateTime startUtc, DateTime endUtc, RetrievalMode mode, TimeSpan interval, CancellationToken cancellationToken)
        => UsesGrpc
            ? _grpc.ReadAggregateAsync(tag, startUtc, endUtc, mode, interval, cancellationToken)
            : _wcf.ReadAggregateAsync(tag, startUtc, endUtc, mode, interval, cancellationToken);

    public Task<IReadOnlyList<HistorianSample>> ReadAtTimeAsync(
        string tag, IReadOnlyList<DateTime> timestampsUtc, CancellationToken cancellationToken)
        => UsesGrpc
            ? _grpc.ReadAtTimeAsync(tag, timestampsUtc, cancellationToken)
            : _wcf.ReadAtTimeAsync(tag, timestampsUtc, cancellationToken);

    /// <summary>
    /// One block spanning the requested range, holding every raw sample of it, uncapped.
    /// </summary>
    public async IAsyncEnumerable<HistorianBlock> ReadBlocksAsync(
        string tag, DateTime startUtc, DateTime endUtc, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var samples = new List<HistorianSample>();
        await foreach (var sample in ReadRawAsync(tag, startUtc, endUtc, int.MaxValue, cancellationToken).ConfigureAwait(false))
        {
            samples.Add(sample);
        }

        yield return new HistorianBlock(tag, HistorianProtocolFacts.ToQueryUtc(startUtc), HistorianProtocolFacts.ToQueryUtc(endUtc), samples);
    }

    public IAsyncEnumerable<HistorianEvent> ReadEventsAsync(DateTime startUtc, DateTime endUtc, CancellationToken cancellationToken)
        => _wcf.ReadEventsAsync(startUtc, endUtc, cancellationToken);

    public Task<HistorianConnectionStatus> GetConnectionStatusAsync(CancellationToken cancellationToken)
        => HistorianWcfStatusClient.GetConnectionStatusAsync(_options, cancellationToken);

    public Task<HistorianStoreForwardStatus> GetStoreForwardStatusAsync(CancellationToken cancellationToken)
        => HistorianWcfStatusClient.GetStoreForwardStatusAsync(_options, cancellationToken);

    public Task<string?> GetSystemParameterAsync(string name, CancellationToken cancellationToken)
        => HistorianWcfStatusClient.GetSystemParameterAsync(_options, name, cancellationToken);
}
