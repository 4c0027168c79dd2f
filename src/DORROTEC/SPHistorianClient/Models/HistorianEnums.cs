/*
 * Option sets for shaping historian data queries: aggregation, retrieval mode, interpolation,
 * value selection, and timestamp and quality rules.
 */
namespace DORROTEC.SPHistorianClient.Models;

public enum AggregationType
{
    Minimum,
    Maximum,
    Average,
    Total,
    Percent,
    MinContained,
    MaxContained,
    TotalContained,
    AverageContained,
    PercentContained
}

public enum RetrievalMode
{
    Cyclic,
    Delta,
    Full,
    Interpolated,
    BestFit,
    TimeWeightedAverage,
    MinimumWithTime,
    MaximumWithTime,
    Integral,
    Slope,
    Counter,
    ValueState,
    RoundTrip,
    StartBound,
    EndBound
}

public enum InterpolationType
{
    StairStep,
    Linear,
    /// <summary>
    /// StairStep is 0 and Linear is 1, while the last two members are pinned at 254 and 255 rather
    /// than counting on from Linear.
    /// </summary>
    SystemDefault = 254,
    None = 255
}

public enum ValueSelector
{
    /// <summary>
    /// Numbering starts at 1, so First through Average take 2 to 8 and the default value 0 matches
    /// no member.
    /// </summary>
    Auto = 1,
    First,
    Last,
    Integral,
    StandardDeviation,
    Minimum,
    Maximum,
    Average
}

public enum TimestampRule
{
    Start,
    End,
    None
}

public enum QualityRule
{
    Extended,
    Good,
    None,
    Optimistic
}
