namespace DORROTEC.SPHistorianClient.Models {
    /// <summary>
    /// Current connection status for the configured historian client.
    /// </summary>
    public sealed record HistorianConnectionStatus(
        string ServerName,
        bool Pending,
        bool ErrorOccurred,
        string Error,
        bool ConnectedToServer,
        bool ConnectedToServerStorage,
        bool ConnectedToStoreForward,
        HistorianConnectionKind ConnectionKind)
    {
        /// <summary>
        /// Gets the configured logical server name.
        /// </summary>
        public string ServerName { get; init; } = ServerName;

        /// <summary>
        /// Gets a value indicating whether a background connection attempt is in progress.
        /// </summary>
        public bool Pending { get; init; } = Pending;

        /// <summary>
        /// Gets a value indicating whether the last connection attempt ended in an error.
        /// </summary>
        public bool ErrorOccurred { get; init; } = ErrorOccurred;

        /// <summary>
        /// Gets the last connection error message, when available.
        /// </summary>
        public string Error { get; init; } = Error;

        /// <summary>
        /// Gets a value indicating whether the query service channel is connected.
        /// </summary>
        public bool ConnectedToServer { get; init; } = ConnectedToServer;

        /// <summary>
        /// Gets a value indicating whether the live storage service channel is connected.
        /// </summary>
        public bool ConnectedToServerStorage { get; init; } = ConnectedToServerStorage;

        /// <summary>
        /// Gets a value indicating whether the store-forward service channel is connected.
        /// </summary>
        public bool ConnectedToStoreForward { get; init; } = ConnectedToStoreForward;

        /// <summary>
        /// Gets the active channel mode reported by the client diagnostics.
        /// </summary>
        public HistorianConnectionKind ConnectionKind { get; init; } = ConnectionKind;
    }
}
