using System;
using System.Runtime.Serialization;
using System.ServiceModel;


namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>Explicit data contract for Open2 response.</summary>
[DataContract(Namespace = HistorianLegacyWcfConstants.Namespace, Name = "HistorianLegacyOpen2Output")]
internal sealed record HistorianLegacyOpen2Output(
    [property: DataMember(Order = 0)] uint Handle,
    [property: DataMember(Order = 1)] Guid StorageSessionId,
    [property: DataMember(Order = 2)] long ConnectTimeFileTimeUtc,
    [property: DataMember(Order = 3)] uint ServerStatus);
