namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Metadata namespace carried by query and open requests.
/// </summary>
/// <param name="Namespace">
/// Namespace name.
/// </param>
/// <param name="TagPrefix">
/// Prefix of the tags in the namespace.
/// </param>
/// <param name="PropertyPrefix">
/// Prefix of the properties in the namespace.
/// </param>
internal sealed record HistorianMetadataNamespace(
    string Namespace,
    string TagPrefix,
    string PropertyPrefix)
{
    /// <summary>
    /// Gets an empty metadata namespace.
    /// </summary>
    public static HistorianMetadataNamespace Empty { get; } =
        new(string.Empty, string.Empty, string.Empty);
}
