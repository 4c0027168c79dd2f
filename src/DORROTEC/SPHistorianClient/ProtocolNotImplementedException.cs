namespace DORROTEC.SPHistorianClient;

/// <summary>
/// Thrown when a Historian client method exists as a SDK contract but its protocol slice is still
/// being developed.
/// </summary>
public sealed class ProtocolNotImplementedException(string message) : NotImplementedException(message)
{
}

/// <summary>
/// Thrown when an operation has no captured protocol evidence.
/// </summary>
public sealed class ProtocolEvidenceMissingException(string operation)
    : NotSupportedException(
        $"Protocol evidence for '{operation}' has not been captured yet. " +
        "Add sanitized fixtures before enabling this operation.")
{
    /// <summary>
    /// The operation name passed to the constructor, kept for callers that catch this exception.
    /// </summary>
    public string Operation { get; } = operation;
}
