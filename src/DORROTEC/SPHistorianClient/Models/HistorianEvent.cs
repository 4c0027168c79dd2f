namespace DORROTEC.SPHistorianClient.Models;

/// <summary>
/// Represents an immutable event row delivered by the Historian event stream API.
/// This type maps server payloads to predictable property values for downstream consumers.
/// </summary>
/// <remarks>
/// The server payload is converted once at the client boundary. Downstream consumers should treat this model
/// as stable and avoid direct protocol-specific String Options.
/// </remarks>
/// <param name="Id">Unique identifier for the event on the Historian server.</param>
/// <param name="EventTimeUtc">Event timestamp in UTC reported by the producing source.</param>
/// <param name="ReceivedTimeUtc">Time in UTC when the client host received the event.</param>
/// <param name="Type">Event category as reported by the server (for example, alarm or alert).</param>
/// <param name="SourceName">Origin name of the event (for example, host/process or logical source).</param>
/// <param name="Namespace">Namespace or classification space for the event source.</param>
/// <param name="RevisionVersion">Revision/version of the status event. 0 represents an initial event, 1-255 are updates, and 65535 is deletion.</param>
/// <param name="Properties">Event properties as decoded from the Protobuf Any payload.</param>
public sealed record HistorianEvent(
    Guid Id,
    DateTime EventTimeUtc,
    DateTime ReceivedTimeUtc,
    string Type,
    string SourceName,
    string Namespace,
    ushort RevisionVersion,
    IReadOnlyDictionary<string, object?> Properties);
