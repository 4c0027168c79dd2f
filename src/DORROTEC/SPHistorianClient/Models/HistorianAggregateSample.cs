using System;

namespace DORROTEC.SPHistorianClient.Models {
    /// <summary>
    /// A single aggregated interval returned by historian analog-summary queries.
    /// </summary>
    public sealed record HistorianAggregateSample(
        string TagName,
        DateTime StartTimeUtc,
        DateTime EndTimeUtc,
        double Value,
        ushort Quality,
        uint QualityDetail,
        ushort OpcQuality,
        RetrievalMode RetrievalMode,
        TimeSpan Resolution)
    {
        /// <summary>
        /// Gets the tag name.
        /// </summary>
        public string TagName { get; init; } = TagName;

        /// <summary>
        /// Gets the interval start time in UTC.
        /// </summary>
        public DateTime StartTimeUtc { get; init; } = StartTimeUtc;

        /// <summary>
        /// Gets the interval end time in UTC.
        /// </summary>
        public DateTime EndTimeUtc { get; init; } = EndTimeUtc;

        /// <summary>
        /// Gets the aggregated numeric value for the interval.
        /// </summary>
        public double Value { get; init; } = Value;

        /// <summary>
        /// Gets the combined StoreForward quality byte.
        /// </summary>
        public ushort Quality { get; init; } = Quality;

        /// <summary>
        /// Gets the extended StoreForward quality details.
        /// </summary>
        public uint QualityDetail { get; init; } = QualityDetail;

        /// <summary>
        /// Gets the OPC UA quality code returned with the aggregate.
        /// </summary>
        public ushort OpcQuality { get; init; } = OpcQuality;

        /// <summary>
        /// Gets the retrieval mode used to compute the aggregate.
        /// </summary>
        public RetrievalMode RetrievalMode { get; init; } = RetrievalMode;

        /// <summary>
        /// Gets the aggregation interval applied by the historian server.
        /// </summary>
        public TimeSpan Resolution { get; init; } = Resolution;
    }
}
