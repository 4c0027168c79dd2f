/*
 * Exposes the Historian API as a thin facade that checks arguments. Each public method validates
 * its inputs synchronously and then hands off. History reads and server status queries go to a
 * protocol dialect built once from the options. Probing, tag browsing and metadata lookups go to
 * static WCF helpers that receive the options on every call. Tag creation and deletion build a new
 * write orchestrator per call. The read methods return the dialect's enumerable directly instead
 * of being iterators themselves, so invalid arguments throw when the method is called, not when
 * enumeration starts.
 */
using System.Runtime.CompilerServices;
using DORROTEC.SPHistorianClient.Models;
using DORROTEC.SPHistorianClient.Protocol;
using DORROTEC.SPHistorianClient.Transport;
using DORROTEC.SPHistorianClient.Wcf;

namespace DORROTEC.SPHistorianClient;

/// <summary>
/// Public .NET 10 Historian client.
/// </summary>
public sealed class HistorianClient : IAsyncDisposable
{
    /// <summary>
    /// Kept for the whole client lifetime and passed to every helper; nothing in this class
    /// replaces it.
    /// </summary>
    private readonly HistorianClientOptions _options;
    private readonly IHistorianTransportFactory _transportFactory;
    private readonly Historian2020ProtocolDialect _protocol;

    /// <summary>
    /// Public constructor using the production TCP transport.
    /// </summary>
    public HistorianClient(HistorianClientOptions options)
        : this(options, TcpHistorianTransport.Factory)
    {
    }

    /// <summary>
    /// Constructor accepting a custom transport factory.
    /// </summary>
    internal HistorianClient(
        HistorianClientOptions options,
        IHistorianTransportFactory transportFactory)
    {
        _options = options ?? throw new ArgumentNullException(nameof(options));
        _transportFactory = transportFactory ?? throw new ArgumentNullException(nameof(transportFactory));
        // The dialect is built from the options alone and serves every read and status call made
        // through this instance.
        _protocol = new Historian2020ProtocolDialect(_options);
    }

    /// <summary>
    /// Probes the configured Historian endpoint.
    /// </summary>
    public async Task<bool> ProbeAsync(CancellationToken cancellationToken = default)
        => await HistorianWcfProbe.ProbeAsync(_options, cancellationToken).ConfigureAwait(false);

    public IAsyncEnumerable<HistorianSample> ReadRawAsync(
        string tag,
        DateTime startUtc,
        DateTime endUtc,
        int maxValues,
        CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(tag);
        // maxValues must be at least 1; zero or a negative count throws
        // ArgumentOutOfRangeException before any request is made.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(maxValues);
        ValidateTimeRange(startUtc, endUtc);
        // All checks above have passed, so the dialect always receives a non-blank tag, a positive
        // count and an ordered range.
        return _protocol.ReadRawAsync(tag, startUtc, endUtc, maxValues, cancellationToken);
    }

    public IAsyncEnumerable<HistorianAggregateSample> ReadAggregateAsync(
        string tag,
        DateTime startUtc,
        DateTime endUtc,
        RetrievalMode mode,
        TimeSpan interval,
        CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(tag);
        // The interval must be strictly positive, so TimeSpan.Zero is rejected; the retrieval mode
        // is passed on unchecked.
        ArgumentOutOfRangeException.ThrowIfLessThanOrEqual(interval, TimeSpan.Zero);
        ValidateTimeRange(startUtc, endUtc);
        return _protocol.ReadAggregateAsync(tag, startUtc, endUtc, mode, interval, cancellationToken);
    }

    public Task<IReadOnlyList<HistorianSample>> ReadAtTimeAsync(
        string tag,
        IReadOnlyList<DateTime> timestampsUtc,
        CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(tag);
        ArgumentNullException.ThrowIfNull(timestampsUtc);
        // An empty timestamp list completes at once with an empty result and never reaches the
        // protocol dialect.
        if (timestampsUtc.Count == 0)
        {
            return Task.FromResult<IReadOnlyList<HistorianSample>>([]);
        }

        return _protocol.ReadAtTimeAsync(tag, timestampsUtc, cancellationToken);
    }

    public IAsyncEnumerable<HistorianBlock> ReadBlocksAsync(
        string tag,
        DateTime startUtc,
        DateTime endUtc,
        CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(tag);
        ValidateTimeRange(startUtc, endUtc);
        return _protocol.ReadBlocksAsync(tag, startUtc, endUtc, cancellationToken);
    }

    public IAsyncEnumerable<HistorianEvent> ReadEventsAsync(
        DateTime startUtc,
        DateTime endUtc,
        CancellationToken cancellationToken = default)
    {
        // Events are not scoped to a tag, so only the time range is checked.
        ValidateTimeRange(startUtc, endUtc);
        return _protocol.ReadEventsAsync(startUtc, endUtc, cancellationToken);
    }

    public IAsyncEnumerable<string> BrowseTagNamesAsync(string filter = "*", CancellationToken cancellationToken = default)
    {
        // The default "*" passes; an empty or whitespace filter throws instead of being sent.
        ArgumentException.ThrowIfNullOrWhiteSpace(filter);
        return HistorianWcfTagClient.BrowseTagNamesAsync(_options, filter, cancellationToken);
    }

    public Task<HistorianTagMetadata?> GetTagMetadataAsync(string tag, CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(tag);
        return HistorianWcfTagClient.GetTagMetadataAsync(_options, tag, cancellationToken);
    }

    /// <summary>
    /// Status calls have no arguments to check and go straight to the shared dialect.
    /// </summary>
    public Task<HistorianConnectionStatus> GetConnectionStatusAsync(CancellationToken cancellationToken = default)
        => _protocol.GetConnectionStatusAsync(cancellationToken);

    public Task<HistorianStoreForwardStatus> GetStoreForwardStatusAsync(CancellationToken cancellationToken = default)
        => _protocol.GetStoreForwardStatusAsync(cancellationToken);

    public Task<string?> GetSystemParameterAsync(string name, CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(name);
        return _protocol.GetSystemParameterAsync(name, cancellationToken);
    }

    /// <summary>
    /// Ensures a tag exists by adding or verifying drafts and publishing the Historian deployment.
    /// </summary>
    public Task<bool> EnsureTagAsync(
        HistorianTagDefinition definition,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(definition);
        // A fresh orchestrator is built from the options on each call, so no write state carries
        // over between calls.
        return new HistorianWcfTagWriteOrchestrator(_options).EnsureTagAsync(definition, cancellationToken);
    }

    /// <summary>
    /// Deletes a tag draft and, when draft removal succeeds, publishes the removal.
    /// </summary>
    public Task<bool> DeleteTagAsync(string tagName, CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(tagName);
        return new HistorianWcfTagWriteOrchestrator(_options).DeleteTagAsync(tagName, cancellationToken);
    }

    /// <summary>
    /// Completes at once without releasing anything, and no member checks for disposal, so later
    /// calls behave as before.
    /// </summary>
    public ValueTask DisposeAsync()
        => ValueTask.CompletedTask;

    /// <summary>
    /// Both ends are converted to UTC before comparing (an Unspecified kind counts as UTC), so kinds
    /// can be mixed; equal start and end is allowed.
    /// </summary>
    private static void ValidateTimeRange(DateTime startUtc, DateTime endUtc)
    {
        if (HistorianProtocolFacts.ToQueryUtc(startUtc) > HistorianProtocolFacts.ToQueryUtc(endUtc))
        {
            throw new ArgumentException("Start time must be less than or equal to end time.");
        }
    }
}
