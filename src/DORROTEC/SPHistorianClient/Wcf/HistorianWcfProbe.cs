/*
 * Checks that three historian WCF services answer over NetTcp by opening a channel to each in turn
 * and calling GetInterfaceVersion. ProbeAsync runs the history, retrieval and status probes one
 * after another on a thread-pool task and combines their results into one boolean. ProbeService
 * builds the binding and address, opens the factory and the channel, invokes the supplied
 * delegate, and tears both down in its finally block. An exception from any probe propagates to
 * the caller rather than producing false.
 */
using System.ServiceModel;
using DORROTEC.SPHistorianClient.Wcf.Contracts;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Experimental WCF endpoint-discovery probe. This verifies that the presumed AVEVA service
/// contracts can open and return interface versions through WCF-over-NetTcp.
/// </summary>
internal static class HistorianWcfProbe
{
    private readonly record struct WcfServiceVersion(uint ReturnCode, uint InterfaceVersion);

    public static async Task<bool> ProbeAsync(HistorianClientOptions options, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(options);
        cancellationToken.ThrowIfCancellationRequested();

        // A zero or negative ConnectTimeout falls back to 5 seconds, so a ConnectTimeout of 0
        // gives a 5-second timeout.
        var timeout = options.ConnectTimeout > TimeSpan.Zero
            ? options.ConnectTimeout
            : TimeSpan.FromSeconds(5);

        return await Task.Run(() =>
        {
            // The token is checked only here and before the task is scheduled; the probe calls
            // themselves do not observe it.
            cancellationToken.ThrowIfCancellationRequested();

            WcfServiceVersion history = ProbeService<IHistoryServiceContract>(
                options,
                HistorianWcfServiceNames.History,
                channel =>
                {
                    var returnCode = channel.GetInterfaceVersion(out uint interfaceVersion);
                    return new WcfServiceVersion(returnCode, interfaceVersion);
                },
                timeout);

            WcfServiceVersion retrieval = ProbeService<IRetrievalServiceContract>(
                options,
                HistorianWcfServiceNames.Retrieval,
                channel =>
                {
                    var returnCode = channel.GetInterfaceVersion(out uint interfaceVersion);
                    return new WcfServiceVersion(returnCode, interfaceVersion);
                },
                timeout);

            WcfServiceVersion status = ProbeService<IStatusServiceContract>(
                options,
                HistorianWcfServiceNames.Status,
                channel =>
                {
                    var returnCode = channel.GetInterfaceVersion(out uint interfaceVersion);
                    return new WcfServiceVersion(returnCode, interfaceVersion);
                },
                timeout);

            // Status passes on return code 0 alone, and its interface version is not checked.
            // History and retrieval must also report a version above zero, so a history version of
            // 0 with code 0 yields false.
            return history.ReturnCode == 0 &&
                history.InterfaceVersion > 0 &&
                retrieval.ReturnCode == 0 &&
                retrieval.InterfaceVersion > 0 &&
                status.ReturnCode == 0;
        }, cancellationToken).ConfigureAwait(false);
    }

    private static WcfServiceVersion ProbeService<TContract>(
        HistorianClientOptions options,
        string serviceName,
        Func<TContract, WcfServiceVersion> call,
        TimeSpan timeout)
        where TContract : class
    {
        ChannelFactory<TContract>? factory = null;
        TContract? channel = null;
        try
        {
            var binding = HistorianWcfBindingFactory.CreateMdasNetTcpBinding(timeout);
            var address = HistorianWcfBindingFactory.CreateEndpointAddress(options.Host, options.Port, serviceName);
            factory = new ChannelFactory<TContract>(binding, address);
            factory.Open();

            channel = factory.CreateChannel();
            // Opening the channel here makes connection failures surface before the contract call
            // is made.
            if (channel is IClientChannel clientChannel)
            {
                clientChannel.Open();
            }

            return call(channel);
        }
        finally
        {
            // Either reference may still be null if construction failed, which AbortOrClose
            // ignores. The channel is released before the factory that created it.
            AbortOrClose(channel);
            AbortOrClose(factory);
        }
    }

    /// <summary>
    /// A faulted object cannot be closed gracefully, so it is aborted. A Close that throws also
    /// falls back to Abort.
    /// </summary>
    private static void AbortOrClose(object? communicationObject)
    {
        if (communicationObject is not ICommunicationObject comm)
        {
            return;
        }

        try
        {
            if (comm.State == CommunicationState.Faulted)
            {
                comm.Abort();
            }
            else
            {
                comm.Close();
            }
        }
        catch
        {
            comm.Abort();
        }
    }
}
