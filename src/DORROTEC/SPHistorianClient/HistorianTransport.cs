/*
 * Lists the ways a client can reach the historian: one local pipe and three remote transports.
 */
namespace DORROTEC.SPHistorianClient;

public enum HistorianTransport
{
    LocalPipe,
    RemoteTcpIntegrated,
    RemoteTcpCertificate,
    RemoteGrpc
}
