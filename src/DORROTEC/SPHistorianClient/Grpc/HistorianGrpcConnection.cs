/*
 * Owns the channel it is given, because Dispose disposes it. A channel passed in must not be
 * shared with another connection or used after disposal.
 */
using Grpc.Core;
using Grpc.Net.Client;

namespace DORROTEC.SPHistorianClient.Grpc;

/// <summary>
/// Long-lived gRPC-Web channel plus the metadata sent with each call.
/// </summary>
internal sealed class HistorianGrpcConnection : IDisposable
{
    public HistorianGrpcConnection(GrpcChannel channel, Metadata metadata)
    {
        Channel = channel;
        Metadata = metadata;
    }

    public GrpcChannel Channel { get; }

    public Metadata Metadata { get; }

    public void Dispose()
    {
        Channel.Dispose();
    }
}
