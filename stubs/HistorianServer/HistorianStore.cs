// Stand-in historian server (not the real product): the data it holds, seeded from a data file, and the
// work behind every operation the client library calls, shared by the WCF and the gRPC front ends.
using System.Net.Security;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace HistorianServer;

internal sealed class StoredTag
{
    public required string Name { get; set; }
    public uint Key { get; set; }
    public byte TypeCode { get; set; }
    public string Description { get; set; } = string.Empty;
    public string Unit { get; set; } = string.Empty;
    public byte StorageType { get; set; } = 1;
    public double MinEU { get; set; }
    public double MaxEU { get; set; } = 100;
    public List<(DateTime Time, double Value)> Samples { get; } = [];
}

/// <summary>An event; one with no received time is sent with the all-ones (unset) FILETIME.</summary>
internal sealed record StoredEvent(
    Guid Id, DateTime Time, DateTime? ReceivedTime, string Type, string Source, string Namespace, int Revision,
    Dictionary<string, JsonElement>? Properties);

/// <summary>Outcome of an operation: success, its output and, on failure, a native error buffer.</summary>
internal readonly record struct Outcome(bool Ok, byte[] Output, byte[] Error)
{
    public static Outcome Success(byte[] output) => new(true, output, []);

    public static Outcome Failure(uint code) => new(false, [], WireFormat.NativeError(code));
}

internal sealed class HistorianStore
{
    // Native error codes the stand-in answers with.
    private const uint ErrorNotSignedIn = 5;
    private const uint ErrorBadHandle = 6;
    private const uint ErrorUnknownName = 2;
    private const uint ErrorSignInFailed = 1326;
    private const uint ErrorNotSupported = 50;
    private const uint ErrorBadArgument = 87;

    // Connection modes of a write-enabled and an event open; RetrievalMode numbers of the query request.
    private const uint WriteEnabledMode = 0x401, EventMode = 0x501;
    private const uint ModeCyclic = 0, ModeFull = 2, ModeInterpolated = 3, ModeTimeWeightedAverage = 5, ModeMinimum = 6, ModeMaximum = 7, ModeIntegral = 8;
    private static readonly uint[] AggregateModes = [ModeCyclic, ModeInterpolated, ModeTimeWeightedAverage, ModeMinimum, ModeMaximum, ModeIntegral];

    private static readonly Dictionary<string, byte> TypeCodes = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Float"] = 0x01, ["Double"] = 0x21, ["UInt2"] = 0x09, ["UInt4"] = 0x11, ["Int2"] = 0x29, ["Int4"] = 0x31,
    };

    private readonly object _lock = new();
    private readonly Dictionary<string, StoredTag> _tags = new(StringComparer.OrdinalIgnoreCase);
    private readonly List<StoredEvent> _events;
    private readonly Dictionary<string, string> _parameters;
    private readonly Dictionary<string, TagDraft> _drafts = new(StringComparer.OrdinalIgnoreCase);
    private readonly HashSet<string> _pendingDeletes = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, NegotiateAuthentication> _rounds = [];
    private readonly HashSet<string> _signedIn = [];
    private readonly Dictionary<uint, uint> _sessionModes = [];
    private readonly Dictionary<uint, Queue<byte[]>> _tagSearches = [];
    private readonly Dictionary<uint, Queue<byte[]>> _queries = [];
    private uint _nextHandle = 1, _nextQuery = 1, _nextKey = 1;

    private HistorianStore(DataFile data)
    {
        foreach (var tag in data.Tags)
        {
            var stored = new StoredTag
            {
                Name = tag.Name, Key = _nextKey++, TypeCode = TypeCodes[tag.DataType], Description = tag.Description,
                Unit = tag.Unit, MinEU = tag.Min, MaxEU = tag.Max,
            };
            stored.Samples.AddRange(tag.Samples.Select(s => (s.Time.ToUniversalTime(), s.Value)).OrderBy(s => s.Item1));
            _tags[tag.Name] = stored;
        }

        _events = [.. data.Events.OrderBy(e => e.Time)];
        _parameters = new Dictionary<string, string>(data.Parameters, StringComparer.OrdinalIgnoreCase);
    }

    public static HistorianStore Load(string path)
        => new(JsonSerializer.Deserialize<DataFile>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web))
            ?? throw new InvalidDataException($"{path} holds no data."));

    /// <summary>
    /// One NTLM token round for a context key. A completed round signs the key in; the reply is a
    /// continue flag followed by the server token.
    /// </summary>
    public Outcome ValidateCredential(string contextKey, byte[] wrappedToken)
    {
        var (firstRound, token) = WireFormat.ReadWrappedToken(wrappedToken);
        lock (_lock)
        {
            if (firstRound || !_rounds.TryGetValue(contextKey, out var acceptor))
            {
                _rounds.Remove(contextKey, out var previous);
                previous?.Dispose();
                acceptor = new NegotiateAuthentication(new NegotiateAuthenticationServerOptions { Package = "Negotiate" });
                _rounds[contextKey] = acceptor;
            }

            var output = acceptor.GetOutgoingBlob(token, out var status) ?? [];
            if (status == NegotiateAuthenticationStatusCode.ContinueNeeded)
            {
                return Outcome.Success([1, .. output]);
            }

            _rounds.Remove(contextKey);
            acceptor.Dispose();
            if (status != NegotiateAuthenticationStatusCode.Completed)
            {
                return Outcome.Failure(ErrorSignInFailed);
            }

            _signedIn.Add(contextKey);
            return Outcome.Success([0, .. output]);
        }
    }

    /// <summary>
    /// Opens a connection: a version-6 request needs its context key signed in, the legacy version-1
    /// request a transport that authenticated the client (Windows or TLS).
    /// </summary>
    public Outcome Open(byte[] request, bool transportAuthenticated)
    {
        var open = WireFormat.ReadOpenRequest(request);
        lock (_lock)
        {
            if (open.Version == 6 ? !_signedIn.Contains(KeyText(open.ContextKey)) : !transportAuthenticated)
            {
                return Outcome.Failure(ErrorNotSignedIn);
            }

            var handle = _nextHandle++;
            _sessionModes[handle] = open.InterfaceMode;
            if (open.Version != 6)
            {
                var xml = $"<HistorianLegacyOpen2Output xmlns=\"aa\"><Handle>{handle}</Handle><StorageSessionId>{Guid.NewGuid()}</StorageSessionId>"
                    + $"<ConnectTimeFileTimeUtc>{DateTime.UtcNow.ToFileTimeUtc()}</ConnectTimeFileTimeUtc><ServerStatus>0</ServerStatus></HistorianLegacyOpen2Output>";
                return Outcome.Success(Encoding.UTF8.GetBytes(xml));
            }

            return Outcome.Success([1, .. BitConverter.GetBytes(handle), .. Guid.NewGuid().ToByteArray()]);
        }
    }

    public void Close(uint handle)
    {
        lock (_lock)
        {
            _sessionModes.Remove(handle);
            _tagSearches.Remove(handle);
        }
    }

    public static string KeyText(Guid contextKey) => contextKey.ToString("D").ToUpperInvariant();

    /// <summary>Starts a raw (Full) or aggregate query; its result pages are made at once. Other modes are refused.</summary>
    public Outcome StartQuery(uint handle, byte[] request)
    {
        var query = WireFormat.ReadDataQuery(request);
        lock (_lock)
        {
            if (!_sessionModes.ContainsKey(handle))
            {
                return Outcome.Failure(ErrorBadHandle);
            }

            if (query.TagNames.Count != 1 || !_tags.TryGetValue(query.TagNames[0], out var tag))
            {
                return Outcome.Failure(ErrorUnknownName);
            }

            if (query.QueryType != ModeFull && !AggregateModes.Contains(query.QueryType))
            {
                return Outcome.Failure(ErrorNotSupported);
            }

            var rows = query.QueryType == ModeFull
                ? tag.Samples.Where(s => s.Time >= query.StartUtc && s.Time <= query.EndUtc).Select(s => new ResultRow(s.Time, s.Value))
                : Aggregate(tag.Samples, query);
            return AddQuery(WireFormat.EncodeDataPages(tag.Name, rows.ToList()));
        }
    }

    public Outcome StartEventQuery(uint handle, byte[] request)
    {
        var (startUtc, endUtc, eventCount) = WireFormat.ReadEventWindow(request);
        lock (_lock)
        {
            if (!_sessionModes.TryGetValue(handle, out var mode))
            {
                return Outcome.Failure(ErrorBadHandle);
            }

            if (mode != EventMode)
            {
                return Outcome.Failure(ErrorNotSupported);
            }

            if (eventCount == 0)
            {
                return Outcome.Failure(ErrorBadArgument);
            }

            return AddQuery(WireFormat.EncodeEventPages(_events.Where(e => e.Time >= startUtc && e.Time <= endUtc).ToList(), eventCount));
        }
    }

    /// <summary>The next result page; the last one carries the no-more-data terminal as its error.</summary>
    public Outcome NextPage(uint handle, uint queryHandle)
    {
        lock (_lock)
        {
            if (!_sessionModes.ContainsKey(handle) || !_queries.TryGetValue(queryHandle, out var pages) || pages.Count == 0)
            {
                return Outcome.Failure(ErrorBadHandle);
            }

            var page = pages.Dequeue();
            return new Outcome(true, page, pages.Count == 0 ? WireFormat.NoMoreData : []);
        }
    }

    public bool EndQuery(uint queryHandle)
    {
        lock (_lock)
        {
            return _queries.Remove(queryHandle);
        }
    }

    /// <summary>LIKE (or NOT LIKE) search over the published names ('%' and '_' wildcards), paged by 2 names.</summary>
    public uint StartTagSearch(uint handle, string filter, bool isNotLike)
    {
        var pattern = new Regex("^" + Regex.Escape(filter).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
        lock (_lock)
        {
            if (!_sessionModes.ContainsKey(handle))
            {
                return ErrorBadHandle;
            }

            var names = _tags.Keys.Where(name => pattern.IsMatch(name) != isNotLike).Order(StringComparer.OrdinalIgnoreCase).ToList();
            _tagSearches[handle] = new Queue<byte[]>(names.Chunk(2).Select(WireFormat.EncodeTagNames).DefaultIfEmpty(WireFormat.EncodeTagNames([])));
            return 0;
        }
    }

    public (uint Code, byte[] Names, bool IsMore) NextTagNames(uint handle)
    {
        lock (_lock)
        {
            return _tagSearches.TryGetValue(handle, out var pages) && pages.Count > 0
                ? (0, pages.Dequeue(), pages.Count > 0)
                : (ErrorBadHandle, [], false);
        }
    }

    public (uint Code, byte[] TagInfo) TagInfo(uint handle, string tagName)
    {
        lock (_lock)
        {
            if (!_sessionModes.ContainsKey(handle))
            {
                return (ErrorBadHandle, []);
            }

            return _tags.TryGetValue(tagName, out var tag) ? (0, WireFormat.EncodeTagInfo(tag)) : (ErrorUnknownName, []);
        }
    }

    /// <summary>Adds or replaces the draft of a tag; published tags change only at StartJob.</summary>
    public uint EnsureTags(uint handle, byte[] tagMetadata)
    {
        var draft = WireFormat.ReadTagDraft(tagMetadata);
        lock (_lock)
        {
            if (!IsWriteSession(handle))
            {
                return ErrorBadHandle;
            }

            _drafts[draft.Name] = draft;
            _pendingDeletes.Remove(draft.Name);
            return 0;
        }
    }

    /// <summary>Marks published or drafted tags for removal at the next StartJob.</summary>
    public Outcome DeleteTags(uint handle, byte[] tagNames)
    {
        var names = WireFormat.ReadDeleteTagNames(tagNames);
        lock (_lock)
        {
            if (!IsWriteSession(handle))
            {
                return Outcome.Failure(ErrorBadHandle);
            }

            if (names.Any(name => !_tags.ContainsKey(name) && !_drafts.ContainsKey(name)))
            {
                return Outcome.Failure(ErrorUnknownName);
            }

            foreach (var name in names)
            {
                _drafts.Remove(name);
                _pendingDeletes.Add(name);
            }

            return Outcome.Success([]);
        }
    }

    /// <summary>Publishes the deployment: every pending draft and removal.</summary>
    public Outcome StartJob(string contextKey)
    {
        lock (_lock)
        {
            if (!_signedIn.Contains(contextKey))
            {
                return Outcome.Failure(ErrorNotSignedIn);
            }

            foreach (var draft in _drafts.Values)
            {
                if (!_tags.TryGetValue(draft.Name, out var tag))
                {
                    tag = new StoredTag { Name = draft.Name, Key = _nextKey++ };
                    _tags[draft.Name] = tag;
                }

                (tag.Description, tag.Unit, tag.TypeCode, tag.StorageType, tag.MinEU, tag.MaxEU) =
                    (draft.Description, draft.Unit, draft.TypeCode, draft.StorageType, draft.MinEU, draft.MaxEU);
            }

            foreach (var name in _pendingDeletes)
            {
                _tags.Remove(name);
            }

            _drafts.Clear();
            _pendingDeletes.Clear();
            return Outcome.Success(Encoding.UTF8.GetBytes(Guid.NewGuid().ToString()));
        }
    }

    public string? SystemParameter(uint handle, string name)
    {
        lock (_lock)
        {
            return _sessionModes.ContainsKey(handle) && _parameters.TryGetValue(name, out var value) ? value : null;
        }
    }

    private bool IsWriteSession(uint handle) => _sessionModes.TryGetValue(handle, out var mode) && mode == WriteEnabledMode;

    private Outcome AddQuery(List<byte[]> pages)
    {
        var queryHandle = _nextQuery++;
        _queries[queryHandle] = new Queue<byte[]>(pages);
        return Outcome.Success(BitConverter.GetBytes(queryHandle));
    }

    /// <summary>
    /// One row per interval of the resolution, stamped with the interval's end: Cyclic is the last
    /// stored value at or before that end, Interpolated the value at the interval's middle,
    /// TimeWeightedAverage and Integral (value × seconds) follow the linearly interpolated signal,
    /// MinimumWithTime/MaximumWithTime use the interval's samples (the interpolated end without any).
    /// </summary>
    private static IEnumerable<ResultRow> Aggregate(List<(DateTime Time, double Value)> samples, DataQuery query)
    {
        for (var start = query.StartUtc; start < query.EndUtc && samples.Count > 0; start += query.Resolution)
        {
            var end = start + query.Resolution;
            var inside = samples.Where(s => s.Time >= start && s.Time < end).Select(s => s.Value).ToList();
            var value = query.QueryType switch
            {
                ModeCyclic => samples.LastOrDefault(s => s.Time <= end, samples[0]).Value,
                ModeInterpolated => Interpolate(samples, start + query.Resolution / 2),
                ModeTimeWeightedAverage => Integral(samples, start, end) / (end - start).TotalSeconds,
                ModeIntegral => Integral(samples, start, end),
                _ when inside.Count == 0 => Interpolate(samples, end),
                ModeMinimum => inside.Min(),
                _ => inside.Max(), // MaximumWithTime
            };
            yield return new ResultRow(end, value, start);
        }
    }

    private static double Interpolate(List<(DateTime Time, double Value)> samples, DateTime time)
    {
        var after = samples.FindIndex(s => s.Time >= time);
        if (after <= 0)
        {
            return after == 0 ? samples[0].Value : samples[^1].Value;
        }

        var (t0, v0) = samples[after - 1];
        var (t1, v1) = samples[after];
        return v0 + (v1 - v0) * (time - t0).Ticks / (t1 - t0).Ticks;
    }

    /// <summary>Trapezoids between the interval's ends and every sample inside it.</summary>
    private static double Integral(List<(DateTime Time, double Value)> samples, DateTime start, DateTime end)
    {
        var points = samples.Select(s => s.Time).Where(t => t > start && t < end).Prepend(start).Append(end).ToList();
        var sum = 0d;
        for (var i = 1; i < points.Count; i++)
        {
            sum += (Interpolate(samples, points[i - 1]) + Interpolate(samples, points[i])) / 2 * (points[i] - points[i - 1]).TotalSeconds;
        }

        return sum;
    }

    private sealed record DataFile(List<DataTag> Tags, List<StoredEvent> Events, Dictionary<string, string> Parameters);

    private sealed record DataTag(string Name, string DataType, string Description, string Unit, double Min, double Max, List<DataSample> Samples);

    private sealed record DataSample(DateTime Time, double Value);
}
