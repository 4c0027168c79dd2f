/*
 * Reads raw, aggregate and at-time history for a single tag through the historian's gRPC services.
 * Each public method checks the auth options, then runs a blocking call chain on the thread pool.
 * That chain opens one channel, authenticates to get a client handle, and then runs one or more
 * queries against it. Each query follows StartQuery, then repeated GetNextQueryResultBuffer pulls
 * until the server reports no more data, then EndQuery in a finally block. Results are fully
 * buffered before being handed back, and every RPC gets its own deadline computed from
 * RequestTimeout at call time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ElleLix.Grpc.Contract.History;
using ElleLix.Grpc.Contract.Retrieval;
using Google.Protobuf;
using Grpc.Core;
using DORROTEC.SPHistorianClient.Models;
using DORROTEC.SPHistorianClient.Protocol;
using DORROTEC.SPHistorianClient.Wcf;

namespace DORROTEC.SPHistorianClient.Grpc;

/// <summary>
/// Orchestrates the managed gRPC read chain: authentication → OpenConnection → StartQuery →
/// GetNextQueryResultBuffer → EndQuery. Read-only.
/// </summary>
internal sealed class HistorianGrpcReadOrchestrator
{
    /// <summary>
    /// Sent as UiQueryRequestType on every StartQuery, for raw and aggregate queries alike.
    /// </summary>
    private const ushort StartQueryRequestType = 1;

    private readonly HistorianClientOptions _options;

    public HistorianGrpcReadOrchestrator(HistorianClientOptions options)
    {
        // Rejecting null here means a missing options object fails at construction rather than on
        // the first read.
        _options = options ?? throw new ArgumentNullException(nameof(options));
    }

    /// <summary>Reads raw history for one tag over <paramref name="startUtc"/>..<paramref name="endUtc"/> via gRPC.</summary>
    public async IAsyncEnumerable<HistorianSample> ReadRawAsync(
        string tag, DateTime startUtc, DateTime endUtc, int maxValues, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        ValidateAuth();
        cancellationToken.ThrowIfCancellationRequested();
        // The whole chain, including EndQuery and channel disposal, finishes before the first
        // sample is yielded, so the consumer sees nothing until the full result is in memory. The
        // token passed to Task.Run only prevents the work from starting; once it is running,
        // cancellation reaches the individual gRPC calls through the token passed into the chain.
        IReadOnlyList<HistorianSample> samples = await Task.Run(
            () => RunRawChain(tag, startUtc, endUtc, maxValues, cancellationToken), cancellationToken).ConfigureAwait(false);
        foreach (var sample in samples)
        {
            // Lets a consumer cancel between buffered items, even though the server work is
            // already done.
            cancellationToken.ThrowIfCancellationRequested();
            yield return sample;
        }
    }

    /// <summary>Reads aggregate (trend) history for one tag via gRPC.</summary>
    public async IAsyncEnumerable<HistorianAggregateSample> ReadAggregateAsync(
        string tag, DateTime startUtc, DateTime endUtc, RetrievalMode mode, TimeSpan interval, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        ValidateAuth();
        cancellationToken.ThrowIfCancellationRequested();
        IReadOnlyList<HistorianAggregateSample> samples = await Task.Run(
            () => RunAggregateChain(tag, startUtc, endUtc, mode, interval, cancellationToken), cancellationToken).ConfigureAwait(false);
        foreach (var sample in samples)
        {
            cancellationToken.ThrowIfCancellationRequested();
            yield return sample;
        }
    }

    /// <summary>
    /// Reads the value at each of <paramref name="timestampsUtc"/> via gRPC using an
    /// Interpolated tight-window aggregate retrieval.
    /// </summary>
    public Task<IReadOnlyList<HistorianSample>> ReadAtTimeAsync(
        string tag, IReadOnlyList<DateTime> timestampsUtc, CancellationToken cancellationToken)
    {
        ValidateAuth();
        cancellationToken.ThrowIfCancellationRequested();
        // Unlike the raw and aggregate reads, this returns the whole list in one task instead of
        // an async stream.
        return Task.Run<IReadOnlyList<HistorianSample>>(() => RunAtTimeChain(tag, timestampsUtc, cancellationToken), cancellationToken);
    }

    private void ValidateAuth()
    {
        // Passes when IntegratedSecurity is on or UserName is non-empty, and throws before any
        // channel is created.
        if (!_options.IntegratedSecurity && string.IsNullOrEmpty(_options.UserName))
        {
            throw new ProtocolEvidenceMissingException(
                "Managed gRPC read flow currently requires IntegratedSecurity or an explicit UserName + Password.");
        }
    }

    private List<HistorianSample> RunRawChain(string tag, DateTime startUtc, DateTime endUtc, int maxValues, CancellationToken cancellationToken)
    {
        // Disposal at the end of the method closes the channel even when authentication or the
        // query throws.
        using var connection = HistorianGrpcChannelFactory.Create(_options);
        var handle = OpenAuthenticatedConnection(connection, cancellationToken);
        var request = HistorianWcfReadOrchestrator.BuildDataQueryRequest(tag, startUtc, endUtc, maxValues);
        return RunQuery(connection, handle, request, maxValues, cancellationToken);
    }

    private List<HistorianAggregateSample> RunAggregateChain(
        string tag, DateTime startUtc, DateTime endUtc, RetrievalMode mode, TimeSpan interval, CancellationToken cancellationToken)
    {
        using var connection = HistorianGrpcChannelFactory.Create(_options);
        var handle = OpenAuthenticatedConnection(connection, cancellationToken);
        return RunAggregateQuery(connection, handle, tag, startUtc, endUtc, mode, interval, cancellationToken);
    }

    private List<HistorianSample> RunAtTimeChain(string tag, IReadOnlyList<DateTime> timestampsUtc, CancellationToken cancellationToken)
    {
        // An empty timestamp list returns without opening a channel or authenticating, although
        // ValidateAuth has already run.
        if (timestampsUtc.Count == 0)
        {
            return new List<HistorianSample>();
        }

        using var connection = HistorianGrpcChannelFactory.Create(_options);
        // One authenticated connection is shared by all timestamps, but each timestamp runs its
        // own StartQuery/EndQuery cycle.
        var handle = OpenAuthenticatedConnection(connection, cancellationToken);
        var results = new List<HistorianSample>(timestampsUtc.Count);
        foreach (var timestampUtc in timestampsUtc)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Local times are converted to UTC here and unspecified ones are taken as UTC, so
            // callers may pass any kind and still hit the intended instant.
            var utc = HistorianProtocolFacts.ToQueryUtc(timestampUtc);
            // The window spans one tick on each side of the instant, and the 2-tick interval
            // covers that whole window. For example, with instant T the query covers T-1 tick to
            // T+1 tick as a single Interpolated interval.
            var rows = RunAggregateQuery(
                connection,
                handle,
                tag,
                utc - TimeSpan.FromTicks(1),
                utc + TimeSpan.FromTicks(1),
                RetrievalMode.Interpolated,
                TimeSpan.FromTicks(2),
                cancellationToken);
            if (rows.Count == 0)
            {
                // A timestamp with no rows is skipped, so the result can be shorter than the
                // input, while the input order is kept for the rest.
                continue;
            }

            var row = rows[0];
            // Only the first row is used, and it is stamped with the requested instant rather than
            // the row's own time.
            results.Add(new HistorianSample(row.TagName, utc, row.Value, null, row.Quality, row.QualityDetail, row.OpcQuality, 100d));
        }

        return results;
    }

    /// <summary>
    /// Runs GetInterfaceVersion, the token-exchange rounds and OpenConnection over gRPC,
    /// returning the client handle.
    /// </summary>
    private uint OpenAuthenticatedConnection(HistorianGrpcConnection connection, CancellationToken cancellationToken)
    {
        // A fresh client id is generated per connection, and the same id is used in both the token
        // rounds and the OpenConnection request.
        var clientId = Guid.NewGuid();
        var client = new HistoryService.HistoryServiceClient(connection.Channel);

        client.GetInterfaceVersion(new GetInterfaceVersionRequest(), connection.Metadata, deadline: Deadline(), cancellationToken: cancellationToken);

        HistorianNativeHandshake.RunTokenRounds(
            (handle, wrapped, _) =>
            {
                var response = client.ExchangeKey(
                    new ExchangeKeyRequest { StrHandle = handle, BtInput = ByteString.CopyFrom(wrapped) },
                    connection.Metadata,
                    deadline: Deadline(),
                    cancellationToken: cancellationToken);
                var output = response.BtOutput?.ToByteArray() ?? Array.Empty<byte>();
                var error = response.Status?.BtError?.ToByteArray() ?? Array.Empty<byte>();
                return new HistorianNativeHandshake.TokenExchangeResult(response.Status?.BSuccess == true, output, error);
            },
            clientId,
            _options,
            cancellationToken);

        var openRequest = HistorianNativeHandshake.BuildOpenConnection3Request(_options.Host, clientId, HistorianWcfAuthChainHelper.NativeIntegratedReadOnlyConnectionMode);
        var openResponse = client.OpenConnection(
            new OpenConnectionRequest { BtConnectionRequest = ByteString.CopyFrom(openRequest) },
            connection.Metadata,
            deadline: Deadline(),
            cancellationToken: cancellationToken);
        var responseBytes = openResponse.BtConnectionResponse?.ToByteArray() ?? Array.Empty<byte>();
        // A null Status is treated as failure, and the error and response lengths are reported
        // instead of their contents.
        if (openResponse.Status?.BSuccess != true)
        {
            var error = openResponse.Status?.BtError?.ToByteArray() ?? Array.Empty<byte>();
            throw new InvalidOperationException($"gRPC OpenConnection failed (errorLen={error.Length}, responseLen={responseBytes.Length}).");
        }

        // The returned client handle is the UiHandle that every later retrieval call must carry.
        return HistorianNativeHandshake.ParseOpenConnectionResponse(responseBytes).ClientHandle;
    }

    /// <summary>StartQuery → drain GetNextQueryResultBuffer → EndQuery.</summary>
    private List<HistorianSample> RunQuery(
        HistorianGrpcConnection connection, uint clientHandle, HistorianDataQueryRequest request, int maxValues, CancellationToken cancellationToken)
    {
        var retrievalClient = new RetrievalService.RetrievalServiceClient(connection.Channel);
        retrievalClient.GetRetrievalInterfaceVersion(new GetRetrievalInterfaceVersionRequest(), deadline: Deadline(), cancellationToken: cancellationToken);

        var requestBuffer = HistorianDataQueryProtocol.SerializeFullHistoryRequest(request);
        // The query handle comes from a successful StartQuery, so the finally block only runs once
        // there is a query to end.
        var queryHandle = StartQuery(retrievalClient, clientHandle, requestBuffer, "raw", cancellationToken);
        try
        {
            var samples = new List<HistorianSample>();
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var (resultBuffer, error) = GetNextResultBuffer(retrievalClient, clientHandle, queryHandle, "raw", cancellationToken);
                if (!HistorianDataQueryProtocol.TryParseGetNextQueryResultBufferRows(resultBuffer, error, out var rows, out var moreValuesAvailable))
                {
                    throw new InvalidOperationException($"gRPC GetNextQueryResultBuffer returned an unparsable result buffer (length={resultBuffer.Length}).");
                }

                foreach (var row in rows)
                {
                    samples.Add(row);
                    // Stops as soon as the count reaches maxValues, even partway through a buffer.
                    // The remaining rows are dropped and EndQuery still runs through the finally
                    // block.
                    if (samples.Count >= maxValues)
                    {
                        return samples;
                    }
                }

                // When more values are available, the loop pulls another buffer with the same
                // query handle.
                if (!moreValuesAvailable)
                {
                    return samples;
                }
            }
        }
        finally
        {
            EndQuerySafely(retrievalClient, clientHandle, queryHandle);
        }
    }

    private List<HistorianAggregateSample> RunAggregateQuery(
        HistorianGrpcConnection connection,
        uint clientHandle,
        string tag,
        DateTime startUtc,
        DateTime endUtc,
        RetrievalMode mode,
        TimeSpan interval,
        CancellationToken cancellationToken)
    {
        var retrievalClient = new RetrievalService.RetrievalServiceClient(connection.Channel);
        retrievalClient.GetRetrievalInterfaceVersion(new GetRetrievalInterfaceVersionRequest(), deadline: Deadline(), cancellationToken: cancellationToken);

        var request = HistorianWcfReadOrchestrator.BuildAggregateQueryRequest(tag, startUtc, endUtc, mode, interval);
        var requestBuffer = HistorianDataQueryProtocol.SerializeFullHistoryRequest(request);
        var queryHandle = StartQuery(retrievalClient, clientHandle, requestBuffer, $"aggregate {mode}", cancellationToken);
        try
        {
            var samples = new List<HistorianAggregateSample>();
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var (resultBuffer, error) = GetNextResultBuffer(retrievalClient, clientHandle, queryHandle, $"aggregate {mode}", cancellationToken);
                if (!HistorianDataQueryProtocol.TryParseGetNextQueryResultBufferAggregateRows(resultBuffer, error, mode, interval, out var rows, out var moreAvailable))
                {
                    throw new InvalidOperationException($"gRPC GetNextQueryResultBuffer (aggregate {mode}) returned an unparsable buffer (length={resultBuffer.Length}).");
                }

                // Unlike the raw query, aggregate rows are not capped and the loop runs until the
                // server reports no more data.
                samples.AddRange(rows);
                if (!moreAvailable)
                {
                    return samples;
                }
            }
        }
        finally
        {
            EndQuerySafely(retrievalClient, clientHandle, queryHandle);
        }
    }

    private uint StartQuery(RetrievalService.RetrievalServiceClient client, uint clientHandle, byte[] requestBuffer, string label, CancellationToken cancellationToken)
    {
        var response = client.StartQuery(
            new StartQueryRequest
            {
                UiHandle = clientHandle,
                UiQueryRequestType = StartQueryRequestType,
                BtRequestBuffer = ByteString.CopyFrom(requestBuffer),
            },
            deadline: Deadline(),
            cancellationToken: cancellationToken);
        // StartQuery failures throw before the try/finally in the caller is entered, so no
        // EndQuery is sent for a query that never started.
        if (response.Status?.BSuccess != true)
        {
            var error = response.Status?.BtError?.ToByteArray() ?? Array.Empty<byte>();
            throw new InvalidOperationException($"gRPC StartQuery ({label}) failed (errorLen={error.Length}).");
        }

        return response.UiQueryHandle;
    }

    private (byte[] ResultBuffer, byte[] Error) GetNextResultBuffer(
        RetrievalService.RetrievalServiceClient client, uint clientHandle, uint queryHandle, string label, CancellationToken cancellationToken)
    {
        var response = client.GetNextQueryResultBuffer(
            new GetNextQueryResultBufferRequest { UiHandle = clientHandle, UiQueryHandle = queryHandle },
            deadline: Deadline(),
            cancellationToken: cancellationToken);
        // The error bytes are read before the success check because they are also returned on
        // success and passed to the row parser.
        var error = response.Status?.BtError?.ToByteArray() ?? Array.Empty<byte>();
        if (response.Status?.BSuccess != true)
        {
            throw new InvalidOperationException($"gRPC GetNextQueryResultBuffer ({label}) failed (errorLen={error.Length}).");
        }

        // A null result buffer becomes an empty array, so callers can always read its Length in
        // their error messages.
        return (response.BtQueryResult?.ToByteArray() ?? Array.Empty<byte>(), error);
    }

    private void EndQuerySafely(RetrievalService.RetrievalServiceClient client, uint clientHandle, uint queryHandle)
    {
        try
        {
            // Uses CancellationToken.None so the query is still ended after the caller's token has
            // been cancelled. Only the deadline can bound this call.
            client.EndQuery(
                new EndQueryRequest { UiHandle = clientHandle, UiQueryHandle = queryHandle },
                deadline: Deadline(),
                cancellationToken: CancellationToken.None);
        }
        catch
        {
            // EndQuery is best-effort cleanup after the query already produced its result.
        }
    }

    /// <summary>
    /// Each call creates a new deadline, so RequestTimeout limits each RPC separately rather than
    /// the whole chain. For example, with a 30-second timeout, five buffer pulls can take up to 30
    /// seconds each.
    /// </summary>
    private DateTime Deadline() => DateTime.UtcNow.Add(_options.RequestTimeout);
}
