namespace DORROTEC.SPHistorianClient.Wcf;

internal static class HistorianLegacyWcfConstants
{
    /// <summary>
    /// Data contract namespace of the legacy Open2 output.
    /// </summary>
    public const string Namespace = HistorianWcfServiceNames.Namespace;
}
