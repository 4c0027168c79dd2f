/*
 * Describes one tag, where the key, description, unit and engineering range may all be null.
 */
namespace DORROTEC.SPHistorianClient.Models;

public sealed record HistorianTagMetadata(
    string Name,
    uint? Key,
    HistorianDataType DataType,
    string? Description = null,
    string? EngineeringUnit = null,
    double? MinEng = null,
    double? MaxEng = null);
