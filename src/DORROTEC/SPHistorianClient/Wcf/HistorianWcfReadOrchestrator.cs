using System.Runtime.CompilerServices;
using System.ServiceModel;
using DORROTEC.SPHistorianClient.Models;
using DORROTEC.SPHistorianClient.Protocol;
using DORROTEC.SPHistorianClient.Wcf.Contracts;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Orchestrates the WCF read chain: authenticated open on the History endpoint, then StartQuery2 →
/// GetNextQueryResultBuffer2 → EndQuery2 (or the event query calls) on the Retrieval endpoint with
/// the client handle of that open. Read-only.
/// </summary>
internal sealed class HistorianWcfReadOrchestrator
{
    /// <summary>Events asked for per result page.</summary>
    private const uint EventPageSize = 1000;

    private readonly HistorianClientOptions _options;

    public HistorianWcfReadOrchestrator(HistorianClientOptions options)
    {
        _options = options ?? throw new ArgumentNullException(nameof(options));
    }

    public static HistorianDataQueryRequest BuildDataQueryRequest(string tag, DateTime startUtc, DateTime endUtc, int maxValues)
        => new([tag], HistorianProtocolFacts.ToQueryUtc(startUtc), HistorianProtocolFacts.ToQueryUtc(endUtc), 0, checked((uint)maxValues), string.Empty);

    public static HistorianDataQueryRequest BuildAggregateQueryRequest(
        string tag, DateTime startUtc, DateTime endUtc, RetrievalMode mode, TimeSpan interval)
        => new([tag], HistorianProtocolFacts.ToQueryUtc(startUtc), HistorianProtocolFacts.ToQueryUtc(endUtc), 0, 0, string.Empty)
        {
            QueryType = (uint)mode,
            Resolution = interval,
        };

    public async IAsyncEnumerable<HistorianSample> ReadRawAsync(
        string tag, DateTime startUtc, DateTime endUtc, int maxValues, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // The WCF calls block, so the chain runs on a pool thread and is buffered before the first
        // yield, as in the gRPC orchestrator.
        var samples = await Task.Run(
            () => RunRetrieval(HistorianWcfAuthChainHelper.NativeIntegratedReadOnlyConnectionMode, (retrieval, handle) =>
                RunQuery<HistorianSample>(retrieval, handle, BuildDataQueryRequest(tag, startUtc, endUtc, maxValues), maxValues, ParseRawPage),
                cancellationToken),
            cancellationToken).ConfigureAwait(false);
        foreach (var sample in samples)
        {
            cancellationToken.ThrowIfCancellationRequested();
            yield return sample;
        }
    }

    public async IAsyncEnumerable<HistorianAggregateSample> ReadAggregateAsync(
        string tag, DateTime startUtc, DateTime endUtc, RetrievalMode mode, TimeSpan interval, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var samples = await Task.Run(
            () => RunRetrieval(HistorianWcfAuthChainHelper.NativeIntegratedReadOnlyConnectionMode, (retrieval, handle) =>
                RunAggregateQuery(retrieval, handle, tag, startUtc, endUtc, mode, interval),
                cancellationToken),
            cancellationToken).ConfigureAwait(false);
        foreach (var sample in samples)
        {
            cancellationToken.ThrowIfCancellationRequested();
            yield return sample;
        }
    }

    /// <summary>
    /// One Interpolated query over a window of 1 tick either side of each time, on one connection.
    /// The sample carries the requested time; a time with no row is skipped.
    /// </summary>
    public Task<IReadOnlyList<HistorianSample>> ReadAtTimeAsync(
        string tag, IReadOnlyList<DateTime> timestampsUtc, CancellationToken cancellationToken)
        => Task.Run<IReadOnlyList<HistorianSample>>(
            () => RunRetrieval(HistorianWcfAuthChainHelper.NativeIntegratedReadOnlyConnectionMode, (retrieval, handle) =>
            {
                var results = new List<HistorianSample>(timestampsUtc.Count);
                foreach (var timestampUtc in timestampsUtc)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var utc = HistorianProtocolFacts.ToQueryUtc(timestampUtc);
                    var rows = RunAggregateQuery(
                        retrieval, handle, tag, utc - TimeSpan.FromTicks(1), utc + TimeSpan.FromTicks(1),
                        RetrievalMode.Interpolated, TimeSpan.FromTicks(2));
                    if (rows.Count > 0)
                    {
                        var row = rows[0];
                        results.Add(new HistorianSample(row.TagName, utc, row.Value, null, row.Quality, row.QualityDetail, row.OpcQuality, 100d));
                    }
                }

                return results;
            }, cancellationToken),
            cancellationToken);

    public async IAsyncEnumerable<HistorianEvent> ReadEventsAsync(
        DateTime startUtc, DateTime endUtc, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var events = await Task.Run(
            () => RunRetrieval(HistorianWcfAuthChainHelper.NativeIntegratedEventConnectionMode, (retrieval, handle) =>
                RunEventQuery(retrieval, handle, HistorianProtocolFacts.ToQueryUtc(startUtc), HistorianProtocolFacts.ToQueryUtc(endUtc)),
                cancellationToken),
            cancellationToken).ConfigureAwait(false);
        foreach (var historianEvent in events)
        {
            cancellationToken.ThrowIfCancellationRequested();
            yield return historianEvent;
        }
    }

    /// <summary>
    /// Opens the authenticated History connection and runs <paramref name="work"/> on a Retrieval
    /// channel with the context's client handle, while that connection is open; then closes the
    /// server session.
    /// </summary>
    private T RunRetrieval<T>(uint connectionMode, Func<IRetrievalServiceContract4, uint, T> work, CancellationToken cancellationToken)
    {
        var (historyBinding, historyAddress, retrievalBinding, retrievalAddress) = HistorianWcfBindingFactory.CreateBindingPair(_options);
        T result = default!;
        HistorianWcfAuthChainHelper.OpenAuthenticatedConnection(
            _options,
            historyBinding,
            historyAddress,
            Guid.NewGuid(),
            cancellationToken,
            connectionMode,
            (history, context) =>
            {
                var factory = new ChannelFactory<IRetrievalServiceContract4>(retrievalBinding, retrievalAddress);
                var channel = factory.CreateChannel();
                try
                {
                    result = work(channel, context.ClientHandle);
                }
                finally
                {
                    HistorianWcfAuthChainHelper.CloseChannelSafely((ICommunicationObject)channel);
                    HistorianWcfAuthChainHelper.CloseFactorySafely(factory);
                    HistorianWcfAuthChainHelper.CloseConnectionSafely(history, context.ClientHandle);
                }
            });
        return result;
    }

    private static List<HistorianAggregateSample> RunAggregateQuery(
        IRetrievalServiceContract4 retrieval, uint clientHandle, string tag, DateTime startUtc, DateTime endUtc, RetrievalMode mode, TimeSpan interval)
        => RunQuery(
            retrieval,
            clientHandle,
            BuildAggregateQueryRequest(tag, startUtc, endUtc, mode, interval),
            int.MaxValue,
            (byte[] result, byte[] error, out IReadOnlyList<HistorianAggregateSample> rows, out bool more) =>
                HistorianDataQueryProtocol.TryParseGetNextQueryResultBufferAggregateRows(result, error, mode, interval, out rows, out more));

    private static bool ParseRawPage(byte[] result, byte[] error, out IReadOnlyList<HistorianSample> rows, out bool more)
        => HistorianDataQueryProtocol.TryParseGetNextQueryResultBufferRows(result, error, out rows, out more);

    /// <summary>StartQuery2 → drain GetNextQueryResultBuffer2 up to the cap → EndQuery2.</summary>
    private static List<T> RunQuery<T>(
        IRetrievalServiceContract4 retrieval, uint clientHandle, HistorianDataQueryRequest request, int maxValues, PageParser<T> parse)
    {
        var requestBuffer = HistorianDataQueryProtocol.SerializeFullHistoryRequest(request);
        uint queryHandle = 0;
        if (!retrieval.StartQuery2(clientHandle, HistorianDataQueryProtocol.QueryRequestTypeData, (uint)requestBuffer.Length, requestBuffer,
                out _, out _, ref queryHandle, out _, out var startError))
        {
            throw new InvalidOperationException($"StartQuery2 failed; native error code {NativeErrorCode(startError)}.");
        }

        try
        {
            var rows = new List<T>();
            while (true)
            {
                if (!retrieval.GetNextQueryResultBuffer2(clientHandle, queryHandle, out _, out var resultBuffer, out _, out var error))
                {
                    throw new InvalidOperationException($"GetNextQueryResultBuffer2 failed; native error code {NativeErrorCode(error)}.");
                }

                if (!parse(resultBuffer ?? [], error ?? [], out var page, out var moreAvailable))
                {
                    throw new InvalidOperationException($"GetNextQueryResultBuffer2 returned an unparsable result buffer (length={resultBuffer?.Length ?? 0}).");
                }

                foreach (var row in page)
                {
                    rows.Add(row);
                    if (rows.Count >= maxValues)
                    {
                        return rows;
                    }
                }

                if (!moreAvailable)
                {
                    return rows;
                }
            }
        }
        finally
        {
            EndQuerySafely(() => retrieval.EndQuery2(clientHandle, queryHandle, out _, out _));
        }
    }

    /// <summary>
    /// StartEventQuery with the first accepted attempt → GetNextEventQueryResultBuffer until the
    /// no-more-data terminal or an empty page → EndEventQuery.
    /// </summary>
    private static List<HistorianEvent> RunEventQuery(IRetrievalServiceContract4 retrieval, uint clientHandle, DateTime startUtc, DateTime endUtc)
    {
        uint queryHandle = 0;
        byte[]? startError = null;
        var started = false;
        foreach (var attempt in HistorianEventQueryProtocol.CreateStartEventQueryAttempts(startUtc, endUtc, EventPageSize))
        {
            started = retrieval.StartEventQuery(clientHandle, HistorianEventQueryProtocol.QueryRequestTypeEvent, (uint)attempt.RequestBuffer.Length,
                attempt.RequestBuffer, out _, out _, ref queryHandle, out _, out startError);
            if (started)
            {
                break;
            }
        }

        if (!started)
        {
            throw new InvalidOperationException($"StartEventQuery failed; native error code {NativeErrorCode(startError)}.");
        }

        try
        {
            var events = new List<HistorianEvent>();
            while (true)
            {
                if (!retrieval.GetNextEventQueryResultBuffer(clientHandle, queryHandle, out _, out var resultBuffer, out _, out var error))
                {
                    throw new InvalidOperationException($"GetNextEventQueryResultBuffer failed; native error code {NativeErrorCode(error)}.");
                }

                var page = HistorianEventRowProtocol.Parse(resultBuffer ?? []);
                events.AddRange(page);
                if (page.Count == 0 || HistorianDataQueryProtocol.IsTerminalNoMoreData(error ?? []))
                {
                    return events;
                }
            }
        }
        finally
        {
            EndQuerySafely(() => retrieval.EndEventQuery(clientHandle, queryHandle, out _, out _));
        }
    }

    private static string NativeErrorCode(byte[]? error)
        => HistorianOpen2Protocol.TryReadNativeError(error)?.Code.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "unknown";

    private static void EndQuerySafely(Action endQuery)
    {
        try
        {
            endQuery();
        }
        catch
        {
            // Ending the query is best-effort cleanup after the query already produced its result.
        }
    }

    private delegate bool PageParser<T>(byte[] result, byte[] error, out IReadOnlyList<T> rows, out bool moreAvailable);
}
