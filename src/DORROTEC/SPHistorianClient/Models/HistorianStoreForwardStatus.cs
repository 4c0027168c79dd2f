namespace DORROTEC.SPHistorianClient.Models;

/// <summary>
/// Represents the server-reported store and forward status for one connected historian node.
/// </summary>
/// <remarks>
/// This model is transport-neutral. <see cref="HistorianConnectionKind"/> identifies the transport used
/// to receive the status response from the connected historian server.
/// </remarks>
/// <param name="ServerName">Configured historian server name.</param>
/// <param name="Pending">Whether the server reports store and forward work as pending.</param>
/// <param name="ErrorOccurred">Whether the server reports a store and forward error.</param>
/// <param name="Error">Server-reported error detail.</param>
/// <param name="DataStored">Whether data has been stored by the store and forward engine.</param>
/// <param name="Storing">Whether data is currently being stored by the store and forward engine.</param>
/// <param name="ConnectionKind">Transport kind used to receive the status response.</param>
public sealed record HistorianStoreForwardStatus(
    string ServerName,
    bool Pending,
    bool ErrorOccurred,
    string Error,
    bool DataStored,
    bool Storing,
    HistorianConnectionKind ConnectionKind);
