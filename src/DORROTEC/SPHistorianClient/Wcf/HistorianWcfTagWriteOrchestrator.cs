using DORROTEC.SPHistorianClient.Models;
using DORROTEC.SPHistorianClient.Wcf.Contracts;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Tag writes: an authenticated open in write mode, then the draft step (EnsureTags or DeleteTags)
/// and, when it succeeds, the publish step (StartJob with an empty job buffer), which deploys every
/// pending draft. The server session is closed at the end.
/// </summary>
internal sealed class HistorianWcfTagWriteOrchestrator
{
    private readonly HistorianClientOptions _options;

    public HistorianWcfTagWriteOrchestrator(HistorianClientOptions options)
    {
        _options = options ?? throw new ArgumentNullException(nameof(options));
    }

    public Task<bool> EnsureTagAsync(HistorianTagDefinition definition, CancellationToken cancellationToken)
    {
        // Serialized before any call, so a data type without a wire code throws at once.
        var tagMetadata = HistorianTagWriteProtocol.SerializeAnalogCTagMetadata(
            definition.TagName,
            definition.Description,
            definition.EngineeringUnit,
            DateTime.UtcNow,
            definition.DataType,
            definition.MinEU,
            definition.MaxEU,
            definition.MinRaw,
            definition.MaxRaw,
            definition.StorageRateMs,
            definition.ApplyScaling,
            definition.StorageType,
            definition.IntegralDivisor);
        return RunAsync(
            (channel, clientHandle) => channel.EnsureTags(clientHandle, 1, (uint)tagMetadata.Length, tagMetadata, out _, out _) == 0,
            cancellationToken);
    }

    public Task<bool> DeleteTagAsync(string tagName, CancellationToken cancellationToken)
    {
        var tagNames = HistorianTagWriteProtocol.SerializeDeleteTagNames([tagName]);
        return RunAsync(
            (channel, clientHandle) =>
            {
                uint statusSize = 0;
                byte[] status = [];
                return channel.DeleteTags(clientHandle, (uint)tagNames.Length, tagNames, ref statusSize, ref status, out _, out _);
            },
            cancellationToken);
    }

    private Task<bool> RunAsync(Func<IHistoryServiceContract2, uint, bool> draftStep, CancellationToken cancellationToken)
        => Task.Run(() =>
        {
            var (binding, endpoint, _, _) = HistorianWcfBindingFactory.CreateBindingPair(_options);
            var published = false;
            HistorianWcfAuthChainHelper.OpenAuthenticatedConnection(
                _options,
                binding,
                endpoint,
                Guid.NewGuid(),
                cancellationToken,
                HistorianWcfAuthChainHelper.NativeIntegratedWriteEnabledConnectionMode,
                (channel, context) =>
                {
                    try
                    {
                        // StartJob takes the handle as a string: the context key the token rounds send.
                        published = draftStep(channel, context.ClientHandle)
                            && channel.StartJob(context.ContextKey.ToString("D").ToUpperInvariant(), [], out _, out _);
                    }
                    finally
                    {
                        HistorianWcfAuthChainHelper.CloseConnectionSafely(channel, context.ClientHandle);
                    }
                });
            return published;
        }, cancellationToken);
}
