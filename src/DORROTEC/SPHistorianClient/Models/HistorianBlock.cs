using System;
using System.Collections.Generic;

namespace DORROTEC.SPHistorianClient.Models {
    /// <summary>
    /// A block of historian samples returned for a single tag/time range query.
    /// </summary>
    public sealed record HistorianBlock(
        string TagName,
        DateTime StartTimeUtc,
        DateTime EndTimeUtc,
        IReadOnlyList<HistorianSample> Samples)
    {
        /// <summary>
        /// Gets the tag name.
        /// </summary>
        public string TagName { get; init; } = TagName;

        /// <summary>
        /// Gets the inclusive start time for the returned block in UTC.
        /// </summary>
        public DateTime StartTimeUtc { get; init; } = StartTimeUtc;

        /// <summary>
        /// Gets the exclusive end time for the returned block in UTC.
        /// </summary>
        public DateTime EndTimeUtc { get; init; } = EndTimeUtc;

        /// <summary>
        /// Gets the samples returned for the requested time range.
        /// </summary>
        public IReadOnlyList<HistorianSample> Samples { get; init; } = Samples;
    }
}
