/*
 * Builds the WCF bindings and endpoint addresses the historian client uses: named pipes for local
 * access, and net.tcp for remote access with either Windows or certificate transport security on
 * the history endpoint. Every binding builder follows one pattern. It configures a stock binding
 * or element set, wraps the first message encoder in MdasMessageEncodingBindingElement, and
 * applies a single timeout to open, close, send and receive. CreateBindingPair and the auxiliary
 * methods choose a builder and an address format from HistorianClientOptions.Transport, so a new
 * transport value must be added to every switch or the call throws NotSupportedException.
 */
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace DORROTEC.SPHistorianClient.Wcf;

internal static class HistorianWcfBindingFactory
{

    /// <summary>
    /// Used as the prefix by CreateEndpointAddress; CreatePipeEndpointAddress writes its own
    /// net.pipe scheme inline instead.
    /// </summary>
    public const string Scheme = "net.tcp";

    public const int DefaultPort = 32568;

    /// <summary>
    /// Builds a binding with no transport security: the binary SOAP 1.2 / WS-Addressing 1.0 encoder
    /// inside the MDAS wrapper, over buffered TCP capped at maxReceivedMessageSize. Both remote
    /// transports use it for retrieval and auxiliary endpoints.
    /// </summary>
    public static Binding CreateMdasNetTcpBinding(TimeSpan timeout, long maxReceivedMessageSize = 67_108_864)
    {
        var messageEncoding = new MdasMessageEncodingBindingElement(
            new BinaryMessageEncodingBindingElement
            {
                MessageVersion = MessageVersion.Soap12WSAddressing10
            });

        var transport = new TcpTransportBindingElement
        {
            MaxReceivedMessageSize = maxReceivedMessageSize,
            TransferMode = TransferMode.Buffered
        };

        // CustomBinding takes the elements in stack order, so the encoder comes first and the
        // transport must stay last.
        var binding = new CustomBinding(messageEncoding, transport);
        // All four timeouts share the one value, so a slow open gives up after the same span as a
        // slow call.
        binding.CloseTimeout = timeout;
        binding.OpenTimeout = timeout;
        binding.ReceiveTimeout = timeout;
        binding.SendTimeout = timeout;
        return binding;
    }

    /// <summary>
    /// Starts from NetTcpBinding so that WCF builds the Windows stream-security element itself,
    /// then swaps only the encoder.
    /// </summary>
    public static Binding CreateMdasNetTcpWindowsBinding(TimeSpan timeout, long maxReceivedMessageSize = 67_108_864)
    {
        // MaxBufferSize is an int, so the long limit is capped before the cast: 67,108,864 passes
        // unchanged, while 5,000,000,000 becomes 2,147,483,647. After the cap, the checked cast
        // can only throw OverflowException for a value below int.MinValue.
        var netTcpBinding = new NetTcpBinding(SecurityMode.Transport)
        {
            MaxReceivedMessageSize = maxReceivedMessageSize,
            MaxBufferSize = checked((int)Math.Min(maxReceivedMessageSize, int.MaxValue))
        };
        // Letting arrays use the whole buffer stops the default reader quota from rejecting a
        // large array that still fits within the message limit.
        netTcpBinding.ReaderQuotas.MaxArrayLength = netTcpBinding.MaxBufferSize;
        netTcpBinding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;
        // With ProtectionLevel.None, the Windows handshake authenticates the client, but the
        // stream is neither signed nor encrypted.
        netTcpBinding.Security.Transport.ProtectionLevel = ProtectionLevel.None;

        // CreateBindingElements returns a new collection, so replacing an entry leaves
        // netTcpBinding unchanged.
        var elements = netTcpBinding.CreateBindingElements();
        // Only the first encoder is wrapped, because of the break. If no
        // MessageEncodingBindingElement is present, the binding is built without the wrapper.
        for (var i = 0; i < elements.Count; i++)
        {
            if (elements[i] is not MessageEncodingBindingElement messageEncoding)
                continue;

            elements[i] = new MdasMessageEncodingBindingElement(messageEncoding);
            break;
        }

        var binding = new CustomBinding(elements);
        binding.CloseTimeout = timeout;
        binding.OpenTimeout = timeout;
        binding.ReceiveTimeout = timeout;
        binding.SendTimeout = timeout;
        return binding;
    }

    /// <summary>
    /// Same as the Windows variant but with no client credential type. The transport then
    /// authenticates the server by its certificate and sends no client identity. ProtectionLevel
    /// keeps the NetTcpBinding default.
    /// </summary>
    public static Binding CreateMdasNetTcpCertificateBinding(TimeSpan timeout, long maxReceivedMessageSize = 67_108_864)
    {
        var netTcpBinding = new NetTcpBinding(SecurityMode.Transport)
        {
            MaxReceivedMessageSize = maxReceivedMessageSize,
            MaxBufferSize = checked((int)Math.Min(maxReceivedMessageSize, int.MaxValue))
        };
        netTcpBinding.ReaderQuotas.MaxArrayLength = netTcpBinding.MaxBufferSize;
        netTcpBinding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;

        var elements = netTcpBinding.CreateBindingElements();
        for (var i = 0; i < elements.Count; i++)
        {
            if (elements[i] is not MessageEncodingBindingElement messageEncoding)
                continue;

            elements[i] = new MdasMessageEncodingBindingElement(messageEncoding);
            break;
        }

        var binding = new CustomBinding(elements);
        binding.CloseTimeout = timeout;
        binding.OpenTimeout = timeout;
        binding.ReceiveTimeout = timeout;
        binding.SendTimeout = timeout;
        return binding;
    }

    /// <summary>
    /// Local pipe binding with security mode None. The one int limit feeds buffer size,
    /// received-message size and array quota, so all three always stay equal.
    /// </summary>
    public static Binding CreateMdasNetNamedPipeBinding(TimeSpan timeout, int maxBufferSize = 67_108_864)
    {
        var netNamedPipeBinding = new NetNamedPipeBinding
        {
            MaxBufferSize = maxBufferSize,
            MaxReceivedMessageSize = maxBufferSize,
            Security = { Mode = NetNamedPipeSecurityMode.None },
            ReaderQuotas = { MaxArrayLength = maxBufferSize }
        };

        var elements = netNamedPipeBinding.CreateBindingElements();
        for (var i = 0; i < elements.Count; i++)
        {
            if (elements[i] is not MessageEncodingBindingElement messageEncoding)
                continue;

            elements[i] = new MdasMessageEncodingBindingElement(messageEncoding);
            break;
        }

        var binding = new CustomBinding(elements);
        binding.CloseTimeout = timeout;
        binding.OpenTimeout = timeout;
        binding.ReceiveTimeout = timeout;
        binding.SendTimeout = timeout;
        return binding;
    }

    /// <summary>
    /// Each endpoint gets its own binding instance even when the two are configured alike, so
    /// changing one leaves the other as it was. In both remote modes only the history endpoint is
    /// secured; retrieval uses the unsecured MDAS TCP binding on the same host and port.
    /// </summary>
    public static (Binding HistorianBinding, EndpointAddress HistorianAddress, Binding RetrievalBinding, EndpointAddress RetrievalAddress) CreateBindingPair(HistorianClientOptions options)
    {
        switch (options.Transport)
        {
            case HistorianTransport.LocalPipe:
                var pipeHistorianBinding = CreateMdasNetNamedPipeBinding(options.RequestTimeout);
                var pipeRetrievalBinding = CreateMdasNetNamedPipeBinding(options.RequestTimeout);
                // Pipe addresses ignore options.Port.
                var pipeHistorianAddress = CreatePipeEndpointAddress(options.Host, HistorianWcfServiceNames.History);
                var pipeRetrievalAddress = CreatePipeEndpointAddress(options.Host, HistorianWcfServiceNames.Retrieval);
                return (pipeHistorianBinding, pipeHistorianAddress, pipeRetrievalBinding, pipeRetrievalAddress);
            case HistorianTransport.RemoteTcpIntegrated:
            {
                var historianBinding = CreateMdasNetTcpWindowsBinding(options.RequestTimeout);
                var retrievalBinding = CreateMdasNetTcpBinding(options.RequestTimeout);
                var historianAddress = CreateEndpointAddress(options.Host, options.Port,
                    HistorianWcfServiceNames.HistoryIntegrated);
                var retrievalAddress = CreateEndpointAddress(options.Host, options.Port,
                    HistorianWcfServiceNames.Retrieval);
                return (historianBinding, historianAddress, retrievalBinding, retrievalAddress);
            }
            case HistorianTransport.RemoteTcpCertificate:
            {
                var historianBinding = CreateMdasNetTcpCertificateBinding(options.RequestTimeout);
                var retrievalBinding = CreateMdasNetTcpBinding(options.RequestTimeout);
                // Only the certificate history address carries ServerDnsIdentity, which lets the
                // expected certificate name differ from Host.
                var historianAddress = CreateEndpointAddress(options.Host, options.Port,
                    HistorianWcfServiceNames.HistoryCertificate, options.ServerDnsIdentity);
                var retrievalAddress = CreateEndpointAddress(options.Host, options.Port,
                    HistorianWcfServiceNames.Retrieval);
                return (historianBinding, historianAddress, retrievalBinding, retrievalAddress);
            }
            default:
                throw new NotSupportedException($"Transport {options.Transport} is not supported.");
        }
    }

    public static EndpointAddress CreateEndpointAddress(string host, int port, string serviceName, string? dnsIdentity = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(host);
        ArgumentException.ThrowIfNullOrWhiteSpace(serviceName);
        var uri = new Uri($"{Scheme}://{host}:{port}/{serviceName}");
        if (!string.IsNullOrWhiteSpace(dnsIdentity))
        {
            return new EndpointAddress(
                uri,
                new System.ServiceModel.DnsEndpointIdentity(dnsIdentity),
                Array.Empty<AddressHeader>());
        }

        return new EndpointAddress(uri, Array.Empty<AddressHeader>());
    }

    /// <summary>
    /// Named-pipe endpoint for single-host patterns where the contract type maps to one pipe endpoint.
    /// </summary>
    public static EndpointAddress CreatePipeEndpointAddress(string host, string serviceName)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(host);
        ArgumentException.ThrowIfNullOrWhiteSpace(serviceName);
        return new EndpointAddress($"net.pipe://{host}/{serviceName}");
    }

    /// <summary>
    /// Endpoint for auxiliary application contracts: named pipe for local transport, TCP otherwise.
    /// </summary>
    public static EndpointAddress CreateAuxiliaryEndpointAddress(HistorianClientOptions options, string serviceName)
    {
        ArgumentNullException.ThrowIfNull(options);
        ArgumentException.ThrowIfNullOrWhiteSpace(serviceName);
        // Auxiliary TCP addresses never carry a DNS identity, even in certificate mode; this pairs
        // with the unsecured binding from CreateAuxiliaryBinding.
        return options.Transport == HistorianTransport.LocalPipe
            ? CreatePipeEndpointAddress(options.Host, serviceName)
            : CreateEndpointAddress(options.Host, options.Port, serviceName);
    }

    /// <summary>
    /// Binding for auxiliary application contracts.
    /// Remote TCP transports use the plain binary TCP binding.
    /// </summary>
    public static Binding CreateAuxiliaryBinding(HistorianClientOptions options)
    {
        ArgumentNullException.ThrowIfNull(options);
        return options.Transport switch
        {
            HistorianTransport.LocalPipe => CreateMdasNetNamedPipeBinding(options.RequestTimeout),
            HistorianTransport.RemoteTcpIntegrated => CreateMdasNetTcpBinding(options.RequestTimeout),
            HistorianTransport.RemoteTcpCertificate => CreateMdasNetTcpBinding(options.RequestTimeout),
            _ => throw new NotSupportedException($"Transport {options.Transport} is not supported.")
        };
    }
}
