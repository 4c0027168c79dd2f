using System;
using System.Collections.Generic;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Redundant endpoint set (MDS or Storage).
/// </summary>
/// <param name="EndpointName">
/// Logical endpoint set name.
/// </param>
/// <param name="Endpoints">
/// Candidate endpoints in preference order.
/// </param>
internal sealed record HistorianRedundantEndpoint(
    string EndpointName,
    IReadOnlyList<HistorianEndpoint> Endpoints)
{
    /// <summary>
    /// Gets an empty endpoint set.
    /// </summary>
    public static HistorianRedundantEndpoint Empty { get; } =
        new(string.Empty, Array.Empty<HistorianEndpoint>());
}
