/*
 * Declares the WCF service contracts through which the client calls the historian's storage,
 * transaction, status and retrieval services. Each interface takes its contract name and namespace
 * from HistorianWcfServiceNames, and each method becomes an operation, often sent under a short
 * wire name set in OperationContract(Name). Many operations return a uint status, and the older
 * ones pass data as a byte[] plus a separate size. Other operations return bool and send error
 * details back in an errorBuffer out parameter. OpenStorageConnection hands back a uint handle,
 * and the other storage operations take a uint handle as their first argument.
 */
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace DORROTEC.SPHistorianClient.Wcf.Contracts;

#region Storage Service Contract

/// <summary>
/// The wire identity of this contract comes from the HistorianWcfServiceNames constants, not the
/// interface name, so renaming the interface does not change what the service sees, but changing
/// those constants does.
/// </summary>
[ServiceContract(Name = HistorianWcfServiceNames.Storage, Namespace = HistorianWcfServiceNames.Namespace)]
internal interface IStorageServiceContract
{
    /// <summary>
    /// The method is sent as "GetV". Every contract in this file declares the same wire name, so
    /// each service reports its interface version through one shared operation shape.
    /// </summary>
    [OperationContract(Name = "GetV")]
    uint GetInterfaceVersion(out uint version);
    /// <summary>
    /// The password travels as bytes with an explicit length. Because storageSessionId is ref, the
    /// caller's value is sent and the service's value replaces it when the reply arrives.
    /// </summary>
    [OperationContract(Name = "Open")]
    uint OpenStorageConnection(string hostName, string enginePath, uint freeDiskSpace, string processName, uint processId, string userName, byte[] password, ushort passwordLength, byte clientType, ushort clientVersion, uint connectionMode, uint connectionTimeout, ref string storageSessionId, out uint handle, out long connectTime, out uint storageStatus);
    [OperationContract(Name = "Close")]
    uint CloseStorageConnection(uint handle);
    [OperationContract(Name = "Ping")]
    uint Ping(uint handle, out uint outByteCount, out byte[] outputBuffer);
    /// <summary>
    /// elementCount and inByteCount describe inputBuffer, and outByteCount gives the size of the
    /// returned outputBuffer, as in RegisterTags below.
    /// </summary>
    [OperationContract(Name = "AddT")]
    uint AddTags(uint handle, uint elementCount, uint inByteCount, byte[] inputBuffer, out uint outByteCount, out byte[] outputBuffer);
    [OperationContract(Name = "RTag")]
    uint RegisterTags(uint handle, uint elementCount, uint inByteCount, byte[] inputBuffer, out uint outByteCount, out byte[] outputBuffer);
    [OperationContract(Name = "AddS")]
    uint AddStreamValues(uint handle, uint size, byte[] buffer);
    /// <summary>
    /// sequence is ref, so the caller sends its current value and gets the service's updated value
    /// back. GetTags, LoadBlocks and GetSnapshots use the same pattern.
    /// </summary>
    [OperationContract(Name = "GetId")]
    uint GetTagIds(uint handle, ref uint sequence, out uint tagIdsSize, out byte[] tagIds);
    [OperationContract(Name = "GetTg")]
    uint GetTags(uint handle, uint tagIdsSize, byte[] tagIds, ref uint sequence, out uint tagInfosSize, out byte[] tagInfos);
    [OperationContract(Name = "FlshMD")]
    uint FlushMetadata(uint handle, uint tagIdsSize, byte[] tagIds);
    [OperationContract(Name = "Flush")]
    uint FlushData(uint handle);
    [OperationContract(Name = "LoadB")]
    uint LoadBlocks(uint handle, ref uint sequence, out uint historyBlocksSize, out byte[] historyBlocks);
    [OperationContract(Name = "GetSS")]
    uint GetSnapshots(uint handle, long blockStartTime, ref uint sequence, out uint snapshotSize, out byte[] snapshot);
    /// <summary>
    /// The snapshotQueryId filled in here is the id that NextQuerySnapshot and EndSnapshot take to
    /// address the same query.
    /// </summary>
    [OperationContract(Name = "QSS")]
    uint StartQuerySnapshot(uint handle, long blockStartTime, uint snapshotInfoSize, ref byte[] snapshotInfo, ref uint snapshotQueryId);
    [OperationContract(Name = "NxtQSS")]
    uint NextQuerySnapshot(uint handle, uint snapshotQueryId, ref uint sequence, out uint snapshotSize, out byte[] snapshot);
    [OperationContract(Name = "EndSS")]
    uint EndSnapshot(uint handle, uint snapshotQueryId, long blockStartTime, uint snapshotInfoSize, ref byte[] snapshotInfo, bool isDeleteSnapshot);
    [OperationContract(Name = "Stop")]
    uint Stop(uint handle);
    [OperationContract(Name = "ClrTP")]
    uint ClearTagIdPairs(uint handle);
    [OperationContract(Name = "AddTP")]
    uint AddTagIdPairs(uint handle, uint elementCount, uint inByteCount, byte[] inputBuffer);
    /// <summary>
    /// Unlike the operations above, these return bool and describe a failure in the error buffer,
    /// whose length comes back in errorSize.
    /// </summary>
    [OperationContract(Name = "GetSFP")]
    bool GetStoreForwardParameter(uint clientHandle, string parameterName, out string parameterValue, out uint errorSize, out byte[] error);
    [OperationContract(Name = "SetSFP")]
    bool SetStoreForwardParameter(uint clientHandle, string parameterName, ref string parameterValue, out uint errorSize, out byte[] error);
    /// <summary>
    /// With no Name given, the wire operation name is the method name itself. The
    /// storageSessionIdString and queryId returned here are the values that SendSnapshot and
    /// SendSnapshotEnd take.
    /// </summary>
    [OperationContract]
    bool SendSnapshotBegin(uint handle, ulong totalSize, ulong startTime, ulong endTime, ref string storageSessionIdString, ref uint queryId, out uint errorSize, out byte[] error);
    [OperationContract]
    bool SendSnapshotEnd(uint handle, string storageSessionIdString, uint queryId, uint timeRangeSize, byte[] timeRangeBytes, out uint errorSize, out byte[] error);
    /// <summary>
    /// snapshotChunkOffset places each buffer within the totalSize announced by SendSnapshotBegin.
    /// </summary>
    [OperationContract]
    bool SendSnapshot(uint handle, string storageSessionIdString, uint queryId, uint size, ulong snapshotChunkOffset, byte[] buffer, out uint errorSize, out byte[] error);
    [OperationContract]
    bool DeleteSnapshot(uint clientHandle, ulong startTime, uint snapshotInfoSize, ref byte[] snapshotInfo, out uint errorSize, out byte[] errorBuffer);
    /// <summary>
    /// This variant has no separate size argument, so the byte array's own length carries the size.
    /// The shard and delete operations below follow the same form.
    /// </summary>
    [OperationContract(Name = "AddS2")]
    bool AddStreamValues2(uint handle, string shardIdString, byte[] buffer, out byte[] errorBuffer);
    [OperationContract(Name = "ClrST")]
    bool ClearShardTagIds(uint handle, out byte[] errorBuffer);
    [OperationContract(Name = "AddST")]
    bool AddShardTagIds(uint handle, byte[] buffer, out byte[] errorBuffer);
    [OperationContract(Name = "SpltS")]
    bool SplitUnknownShards(uint handle, out byte[] errorBuffer);
    [OperationContract(Name = "GetR")]
    bool GetRemainingSnapshotsSize(uint handle, ref ulong snapshotSize, out byte[] errorBuffer);
    [OperationContract(Name = "DelT")]
    bool DeleteTags(uint handle, byte[] buffer, out byte[] errorBuffer);
    /// <summary>
    /// All connection parameters are packed into one byte array instead of the long argument list
    /// of OpenStorageConnection. The array is ref, so the service can return an updated copy.
    /// </summary>
    [OperationContract(Name = "Open2")]
    bool OpenStorageConnection2(ref byte[] inputParameters, out byte[] outputParameters, out byte[] error);
    /// <summary>
    /// The handle is a string here. The MessageParameter attributes rename the buffers to "inBuff"
    /// and "outBuff" on the wire while the C# names stay readable.
    /// </summary>
    [OperationContract(Name = "ValCl")]
    bool ValidateClientCredential(string handle, [MessageParameter(Name = "inBuff")] byte[] inputBuffer, [MessageParameter(Name = "outBuff")] out byte[] outputBuffer, out byte[] errorBuffer);
    [OperationContract(Name = "GetI")]
    bool GetInfo(string request, out byte[] info, out byte[] errorBuffer);
}

#endregion

#region Transaction Service Contracts

/// <summary>
/// This interface and ITransactionServiceContract2 carry the same contract name and namespace but
/// do not inherit from each other, so the interface a proxy is built from decides which operations
/// it can call.
/// </summary>
[ServiceContract(Name = HistorianWcfServiceNames.Transaction, Namespace = HistorianWcfServiceNames.Namespace)]
internal interface ITransactionServiceContract
{
    [OperationContract(Name = "GetV")]
    uint GetInterfaceVersion(out uint version);
    [OperationContract]
    uint ForwardSnapshotBegin(uint handle, ulong totalSize, ulong startTime, ulong endTime, ref string storageSessionIdString, ref uint queryId);
    [OperationContract]
    uint ForwardSnapshotEnd(uint handle, string storageSessionIdString, uint queryId, uint timeRangeSize, byte[] timeRangeBytes);
    [OperationContract]
    uint ForwardSnapshot(uint handle, string storageSessionIdString, uint queryId, uint size, ulong snapshotChunkOffset, byte[] buffer);
    /// <summary>
    /// The transactionId returned here is the value that AddNonStreamValues and
    /// AddNonStreamValuesEnd take. The commit flag on the end call decides whether the transaction
    /// is committed.
    /// </summary>
    [OperationContract]
    uint AddNonStreamValuesBegin(uint handle, out string transactionId);
    [OperationContract]
    uint AddNonStreamValues(uint handle, string transactionId, uint size, byte[] buffer);
    [OperationContract]
    uint AddNonStreamValuesEnd(uint handle, string transactionId, bool commit);
}

/// <summary>
/// This newer form uses string handles and bool results with an error buffer instead of uint status
/// codes.
/// </summary>
[ServiceContract(Name = HistorianWcfServiceNames.Transaction, Namespace = HistorianWcfServiceNames.Namespace)]
internal interface ITransactionServiceContract2
{
    [OperationContract(Name = "GetV")]
    uint GetInterfaceVersion(out uint version);
    [OperationContract]
    [return: MarshalAs(UnmanagedType.U1)]
    bool AddNonStreamValuesBegin2(string handle, out string transactionId, out byte[] errorBuffer);
    /// <summary>
    /// The buffer is sent under the message name "pBuf", and it has no size argument.
    /// </summary>
    [OperationContract]
    [return: MarshalAs(UnmanagedType.U1)]
    bool AddNonStreamValues2(string handle, string transactionId, [MessageParameter(Name = "pBuf")] byte[] buffer, out byte[] errorBuffer);
    [OperationContract]
    [return: MarshalAs(UnmanagedType.U1)]
    bool AddNonStreamValuesEnd2(string handle, string transactionId, [MarshalAs(UnmanagedType.U1)] bool commit, out byte[] errorBuffer);
}

#endregion

#region Status Service Contracts

[ServiceContract(Name = HistorianWcfServiceNames.Status, Namespace = HistorianWcfServiceNames.Namespace)]
internal interface IStatusServiceContract
{
    [OperationContract(Name = "GetV")]
    uint GetInterfaceVersion(out uint version);
    /// <summary>
    /// The size comes after the buffer here, the reverse of the order the other operations use.
    /// </summary>
    [OperationContract]
    uint GetServerTime(out byte[] systemTime, out uint systemTimeSize);
    [OperationContract]
    uint LogError(uint clientHandle, int errorLevel, int destination, int queueTime, int errorCode, int lineNumber, int hasParam, int moduleId, int systemError, string hostName, string file, string stringParameter);
    [OperationContract]
    uint GetTimeZoneInfo(uint handle, string timeZoneName, out bool isDaylight, out byte[] timeZoneInfo);
    [OperationContract]
    uint IsDBCaseSensitive(uint handle, out bool isCaseSensitive);
    [OperationContract]
    uint GetSystemTimeZoneName(uint clientHandle, out string systemTimeZoneName);
}

/// <summary>
/// Because this interface inherits IStatusServiceContract under the same contract name, a proxy
/// built on it can call both the base operations and the ones added here.
/// </summary>
[ServiceContract(Name = HistorianWcfServiceNames.Status, Namespace = HistorianWcfServiceNames.Namespace)]
internal interface IStatusServiceContract2 : IStatusServiceContract
{
    [OperationContract]
    uint GetTimeZoneNames(uint clientHandle, ref uint sequence, out uint bufferSize, out byte[] buffer);
    [OperationContract]
    uint IsLicenseFeatureEnabled(uint clientHandle, int feature, out bool isEnabled);
    [OperationContract]
    [return: MarshalAs(UnmanagedType.U1)]
    bool GetSystemParameter(uint clientHandle, string parameterName, out string parameterValue, out uint errorSize, out byte[] errorBuffer);
    /// <summary>
    /// The request and response buffers appear in the message as "pRequestBuff" and
    /// "pResponseBuff".
    /// </summary>
    [OperationContract(Name = "GETHI")]
    //historian information request
    [return: MarshalAs(UnmanagedType.U1)]
    bool GetHistorianInfo(string handle, [MessageParameter(Name = "pRequestBuff")] byte[] requestBuffer, [MessageParameter(Name = "pResponseBuff")] out byte[] responseBuffer, out byte[] errorBuffer);
    /// <summary>
    /// errorBuffer is ref, not out, so a buffer is sent with the request and replaced by the one
    /// the service returns. PingPipe does the same.
    /// </summary>
    [OperationContract(Name = "PNGS")]
    //check server connection
    [return: MarshalAs(UnmanagedType.U1)]
    bool PingServer(string handle, string pipeName, uint timeout, ref byte[] errorBuffer);
    [OperationContract(Name = "PNGP")]
    //check pipe connection
    [return: MarshalAs(UnmanagedType.U1)]
    bool PingPipe(string handle, string pipeName, ref byte[] errorBuffer);
}

#endregion

#region Retrieval Service Contracts

/// <summary>
/// This interface inherits the three earlier retrieval contracts, so one proxy typed as
/// IRetrievalServiceContract4 exposes all of their operations as well as these.
/// </summary>
[ServiceContract(Name = HistorianWcfServiceNames.Retrieval, Namespace = HistorianWcfServiceNames.Namespace)]
internal interface IRetrievalServiceContract4 : IRetrievalServiceContract3, IRetrievalServiceContract2, IRetrievalServiceContract
{
    /// <summary>
    /// The queryHandle filled in here is what GetNextEventQueryResultBuffer and EndEventQuery take.
    /// The error size and buffer go on the wire as "errSize" and "err".
    /// </summary>
    [OperationContract]
    bool StartEventQuery(uint clientHandle, ushort queryRequestType, uint requestSize, [MessageParameter(Name = "pRequestBuff")] byte[] requestBuffer, out uint responseSize, [MessageParameter(Name = "pResponseBuff")] out byte[] responseBuffer, ref uint queryHandle, [MessageParameter(Name = "errSize")] out uint errorSize, [MessageParameter(Name = "err")] out byte[] errorBuffer);
    [OperationContract]
    bool GetNextEventQueryResultBuffer(uint clientHandle, uint queryHandle, out uint resultSize, [MessageParameter(Name = "pResultBuff")] out byte[] resultBuffer, [MessageParameter(Name = "errSize")] out uint errorSize, [MessageParameter(Name = "err")] out byte[] errorBuffer);
    [OperationContract]
    bool EndEventQuery(uint clientHandle, uint queryHandle, [MessageParameter(Name = "errSize")] out uint errorSize, [MessageParameter(Name = "err")] out byte[] errorBuffer);
    [OperationContract]
    bool GetTagidsByTagnameAndSource(string handle, byte[] tagNameIds, out byte[] tagIds, out byte[] errorBuffer);
    /// <summary>
    /// The output array is sent as "shardTagids", with a lowercase i that differs from the C#
    /// parameter name.
    /// </summary>
    [OperationContract]
    bool GetShardTagidsByTagnameAndSource(string handle, byte[] tagNameIds, [MessageParameter(Name = "shardTagids")] out byte[] shardTagIds, out byte[] errorBuffer);
    /// <summary>
    /// Sent as "GetTgByNm2". The ref sequence works as in the storage calls, with tag names passed
    /// in and tag information returned as bytes.
    /// </summary>
    [OperationContract(Name = "GetTgByNm2")]
    bool GetTagInfosFromName2(string handle, byte[] tagNames, ref uint sequence, out byte[] tagInfos, out byte[] errorBuffer);
    [OperationContract(Name = "GetTepByNm")]
    bool GetTagExtendedPropertiesFromName(string handle, byte[] tagNames, ref uint sequence, out byte[] tagExtendedProperties, out byte[] errorBuffer);
}

#endregion

/// <summary>
/// Holds a single member, All, which is also the enum's default value 0.
/// </summary>
internal enum InsqlTagType
{
    All = 0
}
