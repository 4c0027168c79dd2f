/*
 * Declares three cumulative versions of the retrieval service contract, all under the same
 * Namespace and the Retr name, so each later interface offers everything before it. Queries follow
 * a start, fetch and end pattern keyed by a client handle and a query handle. The first version
 * returns uint statuses; later versions return bools plus error buffers. Most operations here have
 * no explicit Name, so WCF uses the C# method name as the action, and renaming such a method
 * changes the call on the wire.
 */
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace DORROTEC.SPHistorianClient.Wcf.Contracts;

[ServiceContract(Namespace = HistorianWcfServiceNames.Namespace, Name = HistorianWcfServiceNames.Retrieval)]
internal interface IRetrievalServiceContract
{
    [OperationContract(Name = "GetV")]
    uint GetInterfaceVersion([Out] out uint version);

    /// <summary>
    /// queryHandle is ref, so a value goes in and the value that comes back has the type
    /// GetNextQueryResultBuffer and EndQuery take.
    /// </summary>
    [OperationContract]
    uint StartQuery(
        uint clientHandle,
        ushort queryRequestType,
        uint requestSize,
        [MessageParameter(Name = "pRequestBuff")] byte[] requestBuffer,
        out uint responseSize,
        [MessageParameter(Name = "pResponseBuff"), Out] out byte[] responseBuffer,
        [In, Out] ref uint queryHandle);

    /// <summary>
    /// Each call returns one result buffer with its size, plus a separate errorCode beside the uint
    /// status.
    /// </summary>
    [OperationContract]
    uint GetNextQueryResultBuffer(
        uint clientHandle,
        uint queryHandle,
        out uint resultSize,
        [MessageParameter(Name = "pResultBuff"), Out] out byte[] resultBuffer,
        [Out] out uint errorCode);

    [OperationContract]
    uint EndQuery(
        uint clientHandle,
        uint queryHandle);

    [OperationContract]
    uint GetTagTypeFromName(uint clientHandle, string tagName, out uint tagType);

    [OperationContract]
    uint IsOriginalAllowed(uint clientHandle, out bool isAllowed);

    [OperationContract]
    uint IsManualTag(uint clientHandle, string tagName, out bool isManual);

    [OperationContract]
    uint IsTagnameValid(uint clientHandle, string tagName, bool isWide, InsqlTagType tagType, out bool isValid);

    /// <summary>
    /// This call only starts the search and returns a status. GetLikeTagnames takes no filter, so
    /// it reads names for the search begun under the same client handle, returning isMore beside
    /// each buffer.
    /// </summary>
    [OperationContract]
    uint StartLikeTagNameSearch(uint clientHandle, string tagNameFilter, uint tagType, bool isNotLike);

    [OperationContract]
    uint GetLikeTagnames(uint clientHandle, out byte[] tagNameBuffer, out uint tagNameBufferSize, out bool isMore);

    [OperationContract]
    uint GetTagInfoFromName(uint clientHandle, string tagName, out uint tagMetadataByteCount, out byte[] tagMetadata);
}

/// <summary>
/// Inherits all version-one operations under the same service name.
/// </summary>
[ServiceContract(Namespace = HistorianWcfServiceNames.Namespace, Name = HistorianWcfServiceNames.Retrieval)]
internal interface IRetrievalServiceContract2 : IRetrievalServiceContract
{
    /// <summary>
    /// Tag ids go as one byte buffer with its size in tagIdsSize. sequence travels both ways as a
    /// ref value.
    /// </summary>
    [OperationContract(Name = "GetTg")]
    uint GetTagInfosFromId(
        uint handle,
        uint tagIdsSize,
        byte[] tagIds,
        [In, Out] ref uint sequence,
        out uint tagInfosSize,
        out byte[] tagInfos);

    /// <summary>
    /// Same shape as GetTg, but the buffer carries tag names instead of ids.
    /// </summary>
    [OperationContract(Name = "GetTgByNm")]
    uint GetTagInfosFromName(
        uint handle,
        uint tagNamesSize,
        byte[] tagNames,
        [In, Out] ref uint sequence,
        out uint tagInfosSize,
        out byte[] tagInfos);

    /// <summary>
    /// Same parts as StartQuery, but the result is a bool and failure detail comes back in errSize
    /// and err.
    /// </summary>
    [OperationContract]
    bool StartQuery2(
        uint clientHandle,
        ushort queryRequestType,
        uint requestSize,
        [MessageParameter(Name = "pRequestBuff")] byte[] requestBuffer,
        out uint responseSize,
        [MessageParameter(Name = "pResponseBuff"), Out] out byte[] responseBuffer,
        [In, Out] ref uint queryHandle,
        [MessageParameter(Name = "errSize"), Out] out uint errorSize,
        [MessageParameter(Name = "err"), Out] out byte[] errorBuffer);

    [OperationContract]
    bool GetNextQueryResultBuffer2(
        uint clientHandle,
        uint queryHandle,
        out uint resultSize,
        [MessageParameter(Name = "pResultBuff"), Out] out byte[] resultBuffer,
        [MessageParameter(Name = "errSize"), Out] out uint errorSize,
        [MessageParameter(Name = "err"), Out] out byte[] errorBuffer);

    [OperationContract]
    bool EndQuery2(
        uint clientHandle,
        uint queryHandle,
        [MessageParameter(Name = "errSize"), Out] out uint errorSize,
        [MessageParameter(Name = "err"), Out] out byte[] errorBuffer);
}

/// <summary>
/// Lists both earlier interfaces as bases. Version two already extends version one, so the
/// inherited operations are the same either way.
/// </summary>
[ServiceContract(Namespace = HistorianWcfServiceNames.Namespace, Name = HistorianWcfServiceNames.Retrieval)]
internal interface IRetrievalServiceContract3 : IRetrievalServiceContract2, IRetrievalServiceContract
{
    /// <summary>
    /// The handle is a string here. The queryHandle returned by ref has the same uint type that
    /// GetR takes.
    /// </summary>
    [OperationContract(Name = "ExeC")]
    bool ExecuteSqlCommand(
        string handle,
        string command,
        uint option,
        [In, Out] ref uint queryHandle,
        [MessageParameter(Name = "retValue"), Out] out int returnValue,
        [Out] out uint errorSize,
        [Out] out byte[] errorBuffer);

    [OperationContract(Name = "GetR")]
    bool GetRecordSetByteStream(
        string handle,
        uint queryHandle,
        [In, Out] ref uint sequence,
        out uint resultSize,
        [MessageParameter(Name = "pResultBuff"), Out] out byte[] resultBuffer,
        [Out] out uint errorSize,
        [Out] out byte[] errorBuffer);

    /// <summary>
    /// QTB takes no query id, while QTG and QTE pass one by ref in both directions.
    /// </summary>
    [OperationContract(Name = "QTB")]
    bool StartTagQuery(
        string handle,
        [MessageParameter(Name = "pRequestBuff")] byte[] requestBuffer,
        [MessageParameter(Name = "pResponseBuff"), Out] out byte[] responseBuffer,
        [Out] out byte[] errorBuffer);

    [OperationContract(Name = "QTG")]
    bool QueryTag(
        string handle,
        [In, Out] ref uint queryId,
        [MessageParameter(Name = "pRequestBuff")] byte[] requestBuffer,
        [MessageParameter(Name = "pResponseBuff"), Out] out byte[] responseBuffer,
        [Out] out byte[] errorBuffer);

    [OperationContract(Name = "QTE")]
    bool EndTagQuery(
        string handle,
        [In, Out] ref uint queryId,
        [Out] out byte[] errorBuffer);
}
