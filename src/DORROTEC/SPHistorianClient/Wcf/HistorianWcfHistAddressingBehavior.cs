using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Addresses every outgoing History request to the logical History service (<c>.../Hist</c>),
/// whichever physical endpoint (Hist, Hist-Integrated or HistCert) carries it.
/// </summary>
internal sealed class HistorianWcfHistAddressingBehavior : IEndpointBehavior
{
    public void Validate(ServiceEndpoint endpoint)
    {
    }

    public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
    {
    }

    public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
    {
    }

    public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
    {
        // A relative "Hist" replaces the last path segment, so net.tcp://host:port/HistCert
        // becomes net.tcp://host:port/Hist.
        clientRuntime.ClientMessageInspectors.Add(
            new HistAddressingInspector(new Uri(endpoint.Address.Uri, HistorianWcfServiceNames.History)));
    }

    private sealed class HistAddressingInspector(Uri historyUri) : IClientMessageInspector
    {
        public object? BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            request.Headers.To = historyUri;
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object? correlationState)
        {
        }
    }
}
