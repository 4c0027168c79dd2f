using System.ServiceModel;
using DORROTEC.SPHistorianClient.Models;
using DORROTEC.SPHistorianClient.Wcf.Contracts;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Synthesises the unified status shapes (<see cref="HistorianConnectionStatus"/> and
/// <see cref="HistorianStoreForwardStatus"/>) from the WCF surface. WCF <c>NetTcpProcessScopePlain</c>
/// has no dedicated <c>GetConnectionStatus</c>/<c>GetStoreForwardStatus</c> endpoint, so this client
/// uses plain probes: an authenticated open as the reachability check for connection status, and a
/// hardcoded "no store-forward / loop not running" value for store-forward.
/// </summary>
internal static class HistorianWcfStatusClient
{
    public static Task<string?> GetSystemParameterAsync(
        HistorianClientOptions options,
        string parameterName,
        CancellationToken cancellationToken)
    {
        // Validated before Task.Run so a blank name throws to the caller at once instead of inside
        // the returned task.
        ArgumentException.ThrowIfNullOrWhiteSpace(parameterName);

        // The WCF calls below block, so they run on the thread pool; the token only stops the work
        // from starting and is not passed into the open.
        return Task.Run(
            () => GetSystemParameter(options, parameterName),
            cancellationToken);
    }

    public static Task<HistorianConnectionStatus> GetConnectionStatusAsync(
        HistorianClientOptions options,
        CancellationToken cancellationToken)
    {
        // NetTcpProcessScopePlain has no public GetConnectionStatus endpoint on the plain
        // contract surface, so use an authenticated open as a reachability probe. When it
        // fails we report the reason as the Error of the synthesised status.
        return Task.Run(
            () => SynthesizeConnectionStatus(options),
            cancellationToken);
    }

    public static Task<HistorianStoreForwardStatus> GetStoreForwardStatusAsync(
        HistorianClientOptions options,
        CancellationToken cancellationToken)
    {
        // The plain process-scope surface never exposes a store-forward queue, so answer with a
        // fixed shape (forward loop not running, store-forward disabled) to keep the unified
        // shape consistent across transports.
        return Task.Run(
            () => SynthesizeStoreForwardStatus(options),
            cancellationToken);
    }

    // ---- Plain WCF request methods ----

    private static string? GetSystemParameter(HistorianClientOptions options, string parameterName)
    {
        // A fresh context key is made for each call, so no session state is shared between requests.
        var contextKey = Guid.NewGuid();
        var (binding, endpoint, _, _) = HistorianWcfBindingFactory.CreateBindingPair(options);
        var statusBinding = HistorianWcfBindingFactory.CreateAuxiliaryBinding(options);
        var statusEndpoint = HistorianWcfBindingFactory.CreateAuxiliaryEndpointAddress(options, HistorianWcfServiceNames.Status);

        string? result = null;

        HistorianWcfAuthChainHelper.OpenAuthenticatedConnection(
            options,
            binding,
            endpoint,
            contextKey,
            CancellationToken.None,
            HistorianWcfAuthChainHelper.NativeIntegratedReadOnlyConnectionMode,
            (history, context) =>
            {
                // This runs inside the authenticated open and uses the context's uint handle, not
                // the Guid. If the callback never runs, the method returns null. The server session
                // is closed afterwards, also when the Stat call fails.
                try
                {
                    result = QuerySystemParameter(statusBinding, statusEndpoint, context.ClientHandle, parameterName);
                }
                finally
                {
                    HistorianWcfAuthChainHelper.CloseConnectionSafely(history, context.ClientHandle);
                }
            });

        return result;
    }

    private static string? QuerySystemParameter(
        System.ServiceModel.Channels.Binding statusBinding,
        EndpointAddress statusEndpoint,
        uint clientHandle,
        string parameterName)
    {
        var statusFactory = new ChannelFactory<IStatusServiceContract2>(statusBinding, statusEndpoint);
        var statusClient = statusFactory.CreateChannel();

        try
        {
            // Only the first out value is used; when the call returns false the answer is null
            // rather than a partial value.
            return statusClient.GetSystemParameter(clientHandle, parameterName, out var sqlResult, out _, out _)
                ? sqlResult
                : null;
        }
        finally
        {
            // The channel is released before its factory; cleanup errors never replace the
            // returned value or the exception from the call.
            HistorianWcfAuthChainHelper.CloseChannelSafely((ICommunicationObject)statusClient);
            HistorianWcfAuthChainHelper.CloseFactorySafely(statusFactory);
        }
    }

    // ---- Synthesise WCF status shapes ----

    private static HistorianConnectionStatus SynthesizeConnectionStatus(HistorianClientOptions options)
    {
        // The plain process-scope surface has no GetConnectionStatus endpoint, so reachability
        // is checked via an authenticated open. A failure means either the transport is
        // unreachable or the server rejected the connection (in which case the synthesised
        // Error describes it).
        bool connected;
        string? lastError = null;

        // Any failure, whether transport or authentication, becomes a status value rather than an
        // exception for the caller.
        try
        {
            var contextKey = Guid.NewGuid();
            var (binding, endpoint, _, _) = HistorianWcfBindingFactory.CreateBindingPair(options);

            // A null callback means nothing runs once the connection is open. Only whether the
            // open throws matters here.
            HistorianWcfAuthChainHelper.OpenAuthenticatedConnection(
                options,
                binding,
                endpoint,
                contextKey,
                CancellationToken.None,
                HistorianWcfAuthChainHelper.NativeIntegratedReadOnlyConnectionMode,
                null);

            // Open succeeded, so the host accepted the connection and authentication.
            connected = true;
        }
        catch (Exception ex)
        {
            connected = false;
            // Keeps the exception type with its text, e.g. "TimeoutException: <message>", so the
            // kind of failure shows without a stack trace.
            lastError = $"{ex.GetType().Name}: {ex.Message}";
        }

        return new HistorianConnectionStatus(
            ServerName: options.Host,
            Pending: false,
            ErrorOccurred: !connected,
            Error: lastError ?? string.Empty,
            ConnectedToServer: connected,
            ConnectedToServerStorage: connected,
            ConnectedToStoreForward: false,
            ConnectionKind: HistorianConnectionKind.Process);
    }

    private static HistorianStoreForwardStatus SynthesizeStoreForwardStatus(HistorianClientOptions options)
    {
        // Only the host is taken from the options. Every flag is fixed, so the answer is the same
        // whether or not the server is reachable.
        return new HistorianStoreForwardStatus(
            ServerName: options.Host,
            Pending: false,
            ErrorOccurred: false,
            Error: string.Empty,
            DataStored: false,
            Storing: false,
            ConnectionKind: HistorianConnectionKind.Process);
    }
}
