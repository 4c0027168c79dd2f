/*
 * Defines a factory that yields transports, and the transport contract itself: connect with the
 * client options, send and receive raw byte buffers, and release resources through asynchronous
 * disposal.
 */
namespace DORROTEC.SPHistorianClient.Transport;

internal interface IHistorianTransportFactory
{
    IHistorianTransport Create();
}

internal interface IHistorianTransport : IAsyncDisposable
{
    ValueTask ConnectAsync(HistorianClientOptions options, CancellationToken cancellationToken);
    ValueTask SendAsync(ReadOnlyMemory<byte> payload, CancellationToken cancellationToken);
    ValueTask<int> ReceiveAsync(Memory<byte> buffer, CancellationToken cancellationToken);
}
