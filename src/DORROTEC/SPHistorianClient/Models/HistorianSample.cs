namespace DORROTEC.SPHistorianClient.Models;

/// <summary>
/// Represents a single decoded historian sample in API-friendly form.
/// This type maps protocol-specific variant data to nullable value fields for easier consumption.
/// </summary>
/// <remarks>
/// The server payload is converted once at the client boundary. Downstream consumers should treat this model
/// as stable and avoid direct protocol-specific string options.
/// </remarks>
/// <param name="TagName">Tag identifier for the sample.</param>
/// <param name="TimestampUtc">Timestamp in UTC for when the sample was recorded.</param>
/// <param name="NumericValue">Numeric value when the underlying payload contains a numeric sample.</param>
/// <param name="StringValue">String value when the underlying payload contains a text sample.</param>
/// <param name="Quality">Simplified quality code as exposed by the API.</param>
/// <param name="QualityDetail">Extended historian quality detail code.</param>
/// <param name="OpcQuality">OPC quality code.</param>
/// <param name="PercentGood">Percent-good quality indicator from the source payload.</param>
public sealed record HistorianSample(
    string TagName,
    DateTime TimestampUtc,
    double? NumericValue,
    string? StringValue,
    ushort Quality,
    uint QualityDetail,
    ushort OpcQuality,
    double PercentGood);
