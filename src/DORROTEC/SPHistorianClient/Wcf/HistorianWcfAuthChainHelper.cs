using System.ServiceModel;
using System.ServiceModel.Channels;
using DORROTEC.SPHistorianClient.Wcf.Contracts;

namespace DORROTEC.SPHistorianClient.Wcf;

//
// Composes the native handshake request builder, response parser, and WCF
// transport to do the round-trips required to obtain a storage client handle.
//

internal static class HistorianWcfAuthChainHelper
{
    /// <summary>
    /// Responses shorter than this are rejected before ParseOpenConnectionResponse reads the handle
    /// and session id.
    /// </summary>
    private const int OpenConnection3MinResponseLength = 5;

    // Connection modes passed to the OpenConnection3 request: read-only,
    // event, and write-enabled integrated connections.
    public const uint NativeIntegratedReadOnlyConnectionMode = 0x402;
    public const uint NativeIntegratedEventConnectionMode = 0x501;
    public const uint NativeIntegratedWriteEnabledConnectionMode = 0x401;

    //
    // Performs the connect sequence against a live Wonderware Historian using
    // the supplied options:
    //   1. ChannelFactory + CreateChannel produces a service proxy.
    //   2. GetInterfaceVersion, then ValidateClientCredential token rounds.
    //   3. OpenConnection2(BuildOpenConnection3Request(host, contextKey, connectionMode))
    //      sends the Open Connection RPC.
    //   4. The response is parsed into the client handle and storage session id,
    //      which are handed to the optional additional setup callback.
    //
    // Returns the client handle. Throws InvalidOperationException if the open
    // call fails or the response is too short.
    //
    public static uint OpenAuthenticatedConnection(
        HistorianClientOptions options,
        System.ServiceModel.Channels.Binding historyBinding,
        EndpointAddress historyEndpoint,
        Guid contextKey,
        CancellationToken cancellationToken,
        uint connectionMode = NativeIntegratedReadOnlyConnectionMode,
        Action<IHistoryServiceContract2, OpenConnectionContext>? additionalSetup = null)
    {
        var channelFactory = new ChannelFactory<IHistoryServiceContract2>(historyBinding, historyEndpoint);
        // Credentials and endpoint behaviors must be added before CreateChannel; changes to the
        // factory after the channel opens do not apply to it.
        HistorianWcfClientCredentialsHelper.Configure(channelFactory, options);

        // The addressing behavior shapes the outgoing request for the History
        // endpoint; message capture is only attached when it is enabled.
        channelFactory.Endpoint.EndpointBehaviors.Add(new HistorianWcfHistAddressingBehavior());
        if (HistorianWcfMessageCaptureBehavior.IsEnabled)
        {
            channelFactory.Endpoint.EndpointBehaviors.Add(new HistorianWcfMessageCaptureBehavior());
        }

        IHistoryServiceContract2 channel;
        ICommunicationObject channelCommunicationObject;

        try
        {
            channel = channelFactory.CreateChannel();
            channelCommunicationObject = (ICommunicationObject)channel;

            try
            {
                // The reported version is not used, but the call runs before the credential
                // rounds, keeping the server-side step order.
                channel.GetInterfaceVersion(out _);
                // Token rounds must finish before OpenConnection2; they use the same contextKey
                // that the open request carries.
                RunValidateClientCredentialRounds(channel, contextKey, options, cancellationToken);

                var requestBuffer = HistorianNativeHandshake.BuildOpenConnection3Request(options.Host, contextKey, connectionMode);
                var success = channel.OpenConnection2(ref requestBuffer, out var respBuffer, out var errBuffer);
                // Null out-buffers are treated as empty, so the length check and error message
                // never hit null.
                respBuffer ??= [];
                errBuffer ??= [];

                // Success alone is not enough; a short response also throws, so the parser only
                // ever sees at least five bytes.
                if (!success || respBuffer.Length < OpenConnection3MinResponseLength)
                {
                    throw new InvalidOperationException(
                        $"Open2 failed (Success={success}, ResponseLen={respBuffer.Length}, ErrorLen={errBuffer.Length}).");
                }

                (uint clientHandle, Guid storageSessionId) = HistorianNativeHandshake.ParseOpenConnectionResponse(respBuffer);

                // The callback runs while the channel is still open, since the finally below
                // closes it before the handle is returned. Its exceptions propagate, and the
                // handle is then lost.
                additionalSetup?.Invoke(channel, new OpenConnectionContext(contextKey, clientHandle, storageSessionId));

                return clientHandle;
            }
            finally
            {
                // The channel always closes, even on success. The returned handle must therefore
                // stay valid without this proxy.
                CloseChannelSafely(channelCommunicationObject);
            }
        }
        finally
        {
            // The factory closes after the channel, because the inner finally runs first.
            CloseFactorySafely(channelFactory);
        }
    }

    private static void RunValidateClientCredentialRounds(
        IHistoryServiceContract2 channel,
        Guid contextKey,
        HistorianClientOptions options,
        CancellationToken cancellationToken)
    {
        HistorianNativeHandshake.RunTokenRounds(
            (handle, wrapped, maxLength) =>
            {
                // Null server tokens or handles become empty arrays, so the token-round logic
                // never sees null.
                var success = channel.ValidateClientCredential(handle, wrapped, out var serverToken, out var nativeHandle);
                return new HistorianNativeHandshake.TokenExchangeResult(
                    success,
                    serverToken ?? [],
                    nativeHandle ?? []);
            },
            contextKey,
            options,
            cancellationToken);
    }

    //
    // Safe dispose — wraps each Close in try/catch and falls back on Abort
    // when the channel is in a faulted state. Without this, a cleanup
    // exception can mask the original failure that triggered cleanup.
    //

    internal static void CloseChannelSafely(ICommunicationObject channel)
    {
        try
        {
            if (channel.State == CommunicationState.Faulted)
            {
                channel.Abort();
            }
            else
            {
                channel.Close();
            }
        }
        catch
        {
            // Close can throw, for example on timeout. Abort then forces teardown, and its own
            // failure is swallowed so the original exception still surfaces.
            try
            {
                channel.Abort();
            }
            catch
            {
                // best-effort cleanup; original exception (if any) wins
            }
        }
    }

    /// <summary>Ends the server session of <paramref name="clientHandle"/>; best-effort, like the channel cleanup.</summary>
    internal static void CloseConnectionSafely(IHistoryServiceContract2 channel, uint clientHandle)
    {
        try
        {
            channel.CloseConnection(clientHandle);
        }
        catch
        {
            // Session cleanup is best-effort; the work's own result or exception wins.
        }
    }

    internal static void CloseFactorySafely<TChannel>(ChannelFactory<TChannel> factory)
    {
        try
        {
            if (factory.State == CommunicationState.Faulted)
            {
                factory.Abort();
            }
            else
            {
                factory.Close();
            }
        }
        catch
        {
            try
            {
                factory.Abort();
            }
            catch
            {
                // best-effort cleanup
            }
        }
    }

    public readonly record struct OpenConnectionContext(
        Guid ContextKey,
        uint ClientHandle,
        Guid StorageSessionId);
}
