/*
 * Holds the WCF contract namespace and service names. The contracts apply Namespace with History
 * or Retrieval, so changing those values changes the contract identity on the wire.
 */
namespace DORROTEC.SPHistorianClient.Wcf;

internal static class HistorianWcfServiceNames
{
    public const string Namespace = "aa";

    public const string History = "Hist";

    public const string HistoryIntegrated = "Hist-Integrated";
    public const string HistoryCertificate = "HistCert";

    public const string Retrieval = "Retr";

    public const string Storage = "Storage";

    public const string Status = "Stat";
    public const string Transaction = "Trx";
}
