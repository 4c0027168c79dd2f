namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Physical endpoint (node + named pipe path).
/// </summary>
/// <param name="NodeName">
/// Physical node host name.
/// </param>
/// <param name="PipeName">
/// Named pipe path on the node.
/// </param>
internal sealed record HistorianEndpoint(
    string NodeName,
    string PipeName);
