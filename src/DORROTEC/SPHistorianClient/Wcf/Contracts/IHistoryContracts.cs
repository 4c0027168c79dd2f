/*
 * Declares the two versions of the history service contract that a WCF channel is built from. Both
 * interfaces carry the same Namespace and Name, so the second presents the inherited operations
 * and its own additions as one service. Version-one operations return a uint status and take a
 * uint handle. Most version-two operations instead return a bool and hand back an error byte
 * buffer, and many take the handle as a string. Each OperationContract Name and MessageParameter
 * Name is a wire name, so those strings must stay as they are, unlike the C# method names.
 */
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace DORROTEC.SPHistorianClient.Wcf.Contracts;

[ServiceContract(Namespace = HistorianWcfServiceNames.Namespace, Name = HistorianWcfServiceNames.History)]
internal interface IHistoryServiceContract
{
    /// <summary>
    /// When no MessageParameter is given, the C# parameter name becomes the message part name, so
    /// renaming version here changes what the reply carries.
    /// </summary>
    [OperationContract(Name = "GetV")]
    uint GetInterfaceVersion([Out] out uint version);

    /// <summary>
    /// The password goes as bytes with its length in pwdLength. StorageSessionId is ref, so its
    /// value goes out and the reply may replace it. Handle comes back as the uint type that later
    /// version-one calls take first. Parameters without MessageParameter, such as HostName, keep
    /// their capitalized C# names because those are the wire names.
    /// </summary>
    [OperationContract(Name = "Open")]
    uint OpenConnection(
        string HostName,
        string ProcessName,
        uint ProcessId,
        string UserName,
        byte[] Password,
        [MessageParameter(Name = "pwdLength")] ushort passwordLength,
        byte clientType,
        ushort clientVersion,
        [MessageParameter(Name = "ConnectionMode")] uint connectionMode,
        [MessageParameter(Name = "ConnectionTimeout")] uint connectionTimeout,
        ref string StorageSessionId,
        [Out] out uint Handle,
        [Out] out long ConnectTime,
        [Out] out uint ServerStatus);

    /// <summary>
    /// The part is named handle on the wire even though the C# name is clientHandle.
    /// </summary>
    [OperationContract(Name = "Close")]
    uint CloseConnection([MessageParameter(Name = "handle")] uint clientHandle);

    /// <summary>
    /// ConnectTime is both sent and returned, so the caller passes a value in and reads the
    /// server's value back from the same variable.
    /// </summary>
    [OperationContract(Name = "VldC")]
    uint ValidateClient(
        [MessageParameter(Name = "Handle")] uint handle,
        [MessageParameter(Name = "HostName")] string hostName,
        [MessageParameter(Name = "ProcessName")] string processName,
        [MessageParameter(Name = "ProcessId")] uint processId,
        [MessageParameter(Name = "UserName")] string userName,
        [MessageParameter(Name = "ConnectTime"), In, Out] ref long connectTime,
        [MessageParameter(Name = "ServerStatus"), Out] out uint serverStatus);

    /// <summary>
    /// These parts use short names such as Hnd and TCnt rather than the Handle used elsewhere,
    /// because each operation's part names stand alone.
    /// </summary>
    [OperationContract(Name = "UpdC")]
    uint UpdateClientStatus(
        [MessageParameter(Name = "Hnd")] uint handle,
        [MessageParameter(Name = "Stat")] uint status,
        [MessageParameter(Name = "TCnt")] uint tagCount,
        [MessageParameter(Name = "VCnt")] long valueCount,
        [MessageParameter(Name = "VRate")] float valueRate,
        [MessageParameter(Name = "SStat"), Out] out uint serverStatus);

    /// <summary>
    /// The contract does not derive the element count or the input byte count from pInBuff, so the
    /// caller supplies both as separate parts. The reply returns its own byte count beside
    /// pOutBuff.
    /// </summary>
    [OperationContract(Name = "AddT")]
    uint AddTags(
        [MessageParameter(Name = "Handle")] uint handle,
        [MessageParameter(Name = "ElementCount")] uint elementCount,
        [MessageParameter(Name = "InByteCount")] uint inByteCount,
        [MessageParameter(Name = "pInBuff")] byte[] inputBuffer,
        [MessageParameter(Name = "OutByteCount" ), Out] out uint outByteCount,
        [MessageParameter(Name = "pOutBuff"), Out] out byte[] outputBuffer);

    /// <summary>
    /// Same shape and part names as AddTags, sent under the RTag action instead.
    /// </summary>
    [OperationContract(Name = "RTag")]
    uint RegisterTags(
        [MessageParameter(Name = "Handle")] uint handle,
        [MessageParameter(Name = "ElementCount")] uint elementCount,
        [MessageParameter(Name = "InByteCount")] uint inByteCount,
        [MessageParameter(Name = "pInBuff")] byte[] inputBuffer,
        [MessageParameter(Name = "OutByteCount"), Out] out uint outByteCount,
        [MessageParameter(Name = "pOutBuff"), Out] out byte[] outputBuffer);

    /// <summary>
    /// The byte count goes in Size beside pBuf, and only the uint status comes back.
    /// </summary>
    [OperationContract(Name = "AddS")]
    uint AddStreamValues(
        [MessageParameter(Name = "Handle")] uint handle,
        [MessageParameter(Name = "Size")] uint size,
        [MessageParameter(Name = "pBuf")] byte[] buffer);

    /// <summary>
    /// Besides the uint status, an outcome also arrives in pRet.
    /// </summary>
    [OperationContract(Name = "SetT")]
    uint SetClientTimeOut(
        [MessageParameter(Name = "Handle")] uint handle,
        [MessageParameter(Name = "TimeOut")] int timeout,
        [MessageParameter(Name = "pRet"), Out] out uint returnValue);
}

/// <summary>
/// Inherits every version-one operation, so a channel on this interface can call both sets under
/// the shared Hist service name.
/// </summary>
[ServiceContract(Namespace = HistorianWcfServiceNames.Namespace, Name = HistorianWcfServiceNames.History)]
internal interface IHistoryServiceContract2 : IHistoryServiceContract
{
    /// <summary>
    /// No part is renamed here, so the C# parameter names are themselves the wire names and must
    /// not change. areaVersion is returned beside the server status.
    /// </summary>
    [OperationContract(Name = "UpdC2")]
    uint UpdateClientStatus2(
        uint handle,
        uint clientStatus,
        uint tagCount,
        long valueCount,
        float valueRate,
        [Out] out long areaVersion,
        [Out] out uint serverStatus);

    /// <summary>
    /// Naming is mixed here: elementCount goes out under its C# name while the other parts are
    /// renamed. Like version one, it returns a uint status.
    /// </summary>
    [OperationContract(Name = "EnsT")]
    uint EnsureTags(
        [MessageParameter(Name = "Handle")] uint handle,
        uint elementCount,
        [MessageParameter(Name = "InByteCount")] uint inByteCount,
        [MessageParameter(Name = "InBuff")] byte[] inBuffer,
        [MessageParameter(Name = "OutByteCount"), Out] out uint outByteCount,
        [MessageParameter(Name = "OutBuff"), Out] out byte[] outBuffer);

    /// <summary>
    /// statusSize and status are ref, so a size and a buffer go out and come back. errSize and err
    /// are only returned.
    /// </summary>
    [OperationContract(Name = "DelT")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool DeleteTags(uint handle, uint tagNamesSize, byte[] tagNames, ref uint statusSize, ref byte[] status,
        [MessageParameter(Name = "errSize"), Out] out uint errorSize,
        [MessageParameter(Name = "err"), Out] out byte[] errorBuffer);

    /// <summary>
    /// The handle is a string here, whereas UpdC2 takes a uint. clientStatus travels both ways as a
    /// ref buffer.
    /// </summary>
    [OperationContract(Name = "UpdC3")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool UpdateClientStatus3(string handle, uint clientStatusSize, ref byte[] clientStatus, [Out] out uint serverStatusSize,
        [Out] out byte[] serverStatus,
        [MessageParameter(Name = "errSize"), Out] out uint errorSize,
        [MessageParameter(Name = "err"), Out] out byte[] errorBuffer);

    /// <summary>
    /// All inputs travel packed in inParameters, which is both sent and returned, and outputs come
    /// back packed in outParameters. No separate handle parameter appears.
    /// </summary>
    [OperationContract(Name = "Open2")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool OpenConnection2(
        [MessageParameter(Name = "inParameters"), In, Out] ref byte[] inParameters,
        [MessageParameter(Name = "outParameters"), Out] out byte[] outParameters,
        [MessageParameter(Name = "err"), Out] out byte[] err);

    /// <summary>
    /// A string handle, a bool result and an error buffer replace Close's uint handle and uint
    /// status.
    /// </summary>
    [OperationContract(Name = "Close2")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool CloseConnection2(string handle, [Out] out byte[] errorBuffer);

    /// <summary>
    /// Same parts as VldC, plus an error buffer, with the handle taken as a string.
    /// </summary>
    [OperationContract(Name = "VldC2")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool ValidateClient2(
        string handle,
        [MessageParameter(Name = "HostName")] string hostName,
        [MessageParameter(Name = "ProcessName")] string processName,
        [MessageParameter(Name = "ProcessId")] uint processId,
        [MessageParameter(Name = "UserName")] string userName,
        [MessageParameter(Name = "ConnectTime"), In, Out] ref long connectTime,
        [MessageParameter(Name = "ServerStatus"), Out] out uint serverStatus,
        [Out] out byte[] errorBuffer);

    /// <summary>
    /// Unlike RTag, no input byte count is sent; only the element count travels beside pInBuff.
    /// </summary>
    [OperationContract(Name = "RTag2")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool RegisterTags2(string handle, [MessageParameter(Name = "ElementCount")] uint elementCount,
        [MessageParameter(Name = "pInBuff")] byte[] inputBuffer,
        [MessageParameter(Name = "outBuff"), Out] out byte[] outputBuffer, [Out] out byte[] errorBuffer);

    /// <summary>
    /// Drops the Size part of AddS, so the buffer length travels only as the array itself.
    /// </summary>
    [OperationContract(Name = "AddS2")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool AddStreamValues2(string handle, [MessageParameter(Name = "pBuf")] byte[] buffer, [Out] out byte[] errorBuffer);

    /// <summary>
    /// Keeps the Handle, InBuff and OutBuff part names of EnsT but drops the byte counts and takes
    /// the handle as a string.
    /// </summary>
    [OperationContract(Name = "EnsT2")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool EnsureTags2([MessageParameter(Name = "Handle")] string handle,
        uint elementCount,
        [MessageParameter(Name = "InBuff")] byte[] inputBuffer,
        [MessageParameter(Name = "OutBuff"), Out] out byte[] outputBuffer,
        [Out] out byte[] errorBuffer);

    [OperationContract(Name = "ExKey")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool ExchangeKey(string handle, [MessageParameter(Name = "inBuff")] byte[] inputBuffer,
        [MessageParameter(Name = "OutBuff"), Out] out byte[] outputBuffer,
        [Out] out byte[] errorBuffer);

    /// <summary>
    /// Adding and deleting extended properties each take only an input buffer and return no output
    /// buffer, just the bool and the error buffer.
    /// </summary>
    [OperationContract(Name = "AddTEx")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool AddTagExtendedProperties(string handle, [MessageParameter(Name = "inBuff")] byte[] inputBuffer,
        [Out] out byte[] errorBuffer);

    [OperationContract(Name = "DelTep")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool DeleteTagExtendedProperties(string handle, [MessageParameter(Name = "inBuff")] byte[] inputBuffer,
        [Out] out byte[] errorBuffer);

    /// <summary>
    /// The jobId returned under strJobid is what GetJobStatus sends under the same part name.
    /// </summary>
    [OperationContract(Name = "StJb")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool StartJob(string handle, byte[] jobBuffer, [MessageParameter(Name = "strJobid"), Out] out string jobId,
        [Out] out byte[] errorBuffer);

    [OperationContract(Name = "GtJb")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool GetJobStatus(string handle, [MessageParameter(Name = "strJobid")] string jobId,
        [MessageParameter(Name = "jobstatus"), Out] out byte[] jobStatus,
        [Out] out byte[] errorBuffer);

    [OperationContract(Name = "ValCl")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool ValidateClientCredential(string handle, [MessageParameter(Name = "inBuff")] byte[] inputBuffer,
        [MessageParameter(Name = "outBuff"), Out] out byte[] outputBuffer,
        [Out] out byte[] errorBuffer);

    /// <summary>
    /// Takes a request string rather than a connection handle.
    /// </summary>
    [OperationContract(Name = "GetI")]
    [return: MarshalAs(UnmanagedType.U1)]
    bool GetInfo(string request, [Out] out byte[] info, [Out] out byte[] errorBuffer);
}
