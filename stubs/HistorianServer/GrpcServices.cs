// Stand-in historian server (not the real product): the gRPC-Web side, on the server bases generated from
// the contract in src/ElleLix, doing the same work as the WCF side.
using ElleLix.Grpc.Contract.History;
using Status = ElleLix.Grpc.Contract.RequestStatus.Status;
using ElleLix.Grpc.Contract.Retrieval;
using Google.Protobuf;
using Grpc.Core;

namespace HistorianServer;

internal sealed class HistoryGrpcService(HistorianStore store) : HistoryService.HistoryServiceBase
{
    public override Task<GetInterfaceVersionResponse> GetInterfaceVersion(GetInterfaceVersionRequest request, ServerCallContext context)
        => Task.FromResult(new GetInterfaceVersionResponse { UiVersion = 8 });

    public override Task<ExchangeKeyResponse> ExchangeKey(ExchangeKeyRequest request, ServerCallContext context)
    {
        var outcome = store.ValidateCredential(request.StrHandle, request.BtInput.ToByteArray());
        return Task.FromResult(new ExchangeKeyResponse { Status = GrpcStatus.Of(outcome), BtOutput = ByteString.CopyFrom(outcome.Output) });
    }

    public override Task<OpenConnectionResponse> OpenConnection(OpenConnectionRequest request, ServerCallContext context)
    {
        var outcome = store.Open(request.BtConnectionRequest.ToByteArray(), transportAuthenticated: false);
        return Task.FromResult(new OpenConnectionResponse { Status = GrpcStatus.Of(outcome), BtConnectionResponse = ByteString.CopyFrom(outcome.Output) });
    }
}

internal sealed class RetrievalGrpcService(HistorianStore store) : RetrievalService.RetrievalServiceBase
{
    public override Task<GetRetrievalInterfaceVersionResponse> GetRetrievalInterfaceVersion(GetRetrievalInterfaceVersionRequest request, ServerCallContext context)
        => Task.FromResult(new GetRetrievalInterfaceVersionResponse { UiVersion = 11 });

    public override Task<StartQueryResponse> StartQuery(StartQueryRequest request, ServerCallContext context)
    {
        var outcome = store.StartQuery(request.UiHandle, request.BtRequestBuffer.ToByteArray());
        return Task.FromResult(new StartQueryResponse
        {
            Status = GrpcStatus.Of(outcome),
            UiQueryHandle = outcome.Ok ? BitConverter.ToUInt32(outcome.Output) : 0,
        });
    }

    public override Task<GetNextQueryResultBufferResponse> GetNextQueryResultBuffer(GetNextQueryResultBufferRequest request, ServerCallContext context)
    {
        var outcome = store.NextPage(request.UiHandle, request.UiQueryHandle);
        return Task.FromResult(new GetNextQueryResultBufferResponse { Status = GrpcStatus.Of(outcome), BtQueryResult = ByteString.CopyFrom(outcome.Output) });
    }

    public override Task<EndQueryResponse> EndQuery(EndQueryRequest request, ServerCallContext context)
        => Task.FromResult(new EndQueryResponse { Status = new Status { BSuccess = store.EndQuery(request.UiQueryHandle) } });
}

internal static class GrpcStatus
{
    public static Status Of(Outcome outcome) => new() { BSuccess = outcome.Ok, BtError = ByteString.CopyFrom(outcome.Error) };
}
