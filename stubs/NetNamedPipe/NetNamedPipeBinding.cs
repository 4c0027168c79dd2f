// Stand-in for System.ServiceModel.NetNamedPipe, which no package registry here serves: the members of
// NetNamedPipeBinding that the library calls, over a net.pipe transport built on WCF's own net.tcp framing
// (System.ServiceModel.NetFramingBase). On Linux the pipe is a Unix socket; only server "." is supported.
using System.IO.Pipes;
using System.ServiceModel.Channels;
using System.Xml;

namespace System.ServiceModel;

public enum NetNamedPipeSecurityMode
{
    None,
    Transport
}

public sealed class NetNamedPipeSecurity
{
    public NetNamedPipeSecurityMode Mode { get; set; }
}

public sealed class NetNamedPipeBinding : Binding
{
    public int MaxBufferSize { get; set; } = 65536;

    public long MaxReceivedMessageSize { get; set; } = 65536;

    public NetNamedPipeSecurity Security { get; } = new();

    public XmlDictionaryReaderQuotas ReaderQuotas { get; } = new();

    public override string Scheme => "net.pipe";

    public override BindingElementCollection CreateBindingElements()
    {
        var encoding = new BinaryMessageEncodingBindingElement();
        ReaderQuotas.CopyTo(encoding.ReaderQuotas);
        return new BindingElementCollection
        {
            encoding,
            new NamedPipeTransportBindingElement
            {
                MaxBufferSize = MaxBufferSize,
                MaxReceivedMessageSize = MaxReceivedMessageSize
            }
        };
    }
}

internal sealed class NamedPipeTransportBindingElement : ConnectionOrientedTransportBindingElement
{
    public NamedPipeTransportBindingElement()
    {
    }

    private NamedPipeTransportBindingElement(NamedPipeTransportBindingElement other)
        : base(other)
    {
    }

    public override string Scheme => "net.pipe";

    public override BindingElement Clone() => new NamedPipeTransportBindingElement(this);

    public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
        => new NamedPipeChannelFactory<TChannel>(this, context);
}

internal sealed class NamedPipeChannelFactory<TChannel>(NamedPipeTransportBindingElement element, BindingContext context)
    : NetFramingTransportChannelFactory<TChannel>(element, context, "default", TimeSpan.FromMinutes(2), 10)
{
    public override string Scheme => "net.pipe";

    public override IConnectionInitiator GetConnectionInitiator() => new NamedPipeConnectionInitiator(ConnectionBufferSize);

    protected override string GetConnectionPoolKey(EndpointAddress address, Uri via) => via.AbsoluteUri;
}

internal sealed class NamedPipeConnectionInitiator(int bufferSize) : IConnectionInitiator
{
    public async ValueTask<IConnection> ConnectAsync(Uri uri, TimeSpan timeout)
    {
        var pipe = new NamedPipeClientStream(".", uri.Segments[^1].TrimEnd('/'), PipeDirection.InOut, PipeOptions.Asynchronous);
        using var cancellation = new CancellationTokenSource(timeout);
        await pipe.ConnectAsync(cancellation.Token).ConfigureAwait(false);
        return new NamedPipeConnection(pipe, bufferSize);
    }
}

internal sealed class NamedPipeConnection(NamedPipeClientStream pipe, int bufferSize) : IConnection
{
    public int ConnectionBufferSize => bufferSize;

    public async ValueTask<int> ReadAsync(Memory<byte> buffer, TimeSpan timeout)
    {
        using var cancellation = new CancellationTokenSource(timeout);
        return await pipe.ReadAsync(buffer, cancellation.Token).ConfigureAwait(false);
    }

    public async ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, bool immediate, TimeSpan timeout)
    {
        using var cancellation = new CancellationTokenSource(timeout);
        await pipe.WriteAsync(buffer, cancellation.Token).ConfigureAwait(false);
    }

    public void Abort() => pipe.Dispose();

    public ValueTask CloseAsync(TimeSpan timeout)
    {
        pipe.Dispose();
        return ValueTask.CompletedTask;
    }
}
