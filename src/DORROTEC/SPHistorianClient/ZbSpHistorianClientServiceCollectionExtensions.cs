/*
 * Validates the options, including a non-blank Host, at registration time. It then adds the
 * options instance as a singleton and HistorianClient as transient, so each resolution builds a
 * new client around the same options object.
 */
using Microsoft.Extensions.DependencyInjection;

namespace DORROTEC.SPHistorianClient;

/// <summary>
/// Registers HistorianClient behind AddZbSpHistorianClient(options).
/// </summary>
public static class ZbSpHistorianClientServiceCollectionExtensions
{
    /// <summary>
    /// Registers HistorianClientOptions and HistorianClient.
    /// </summary>
    public static IServiceCollection AddZbSpHistorianClient(
        this IServiceCollection services, HistorianClientOptions options)
    {
        ArgumentNullException.ThrowIfNull(services);
        ArgumentNullException.ThrowIfNull(options);
        if (string.IsNullOrWhiteSpace(options.Host))
        {
            throw new ArgumentException(
                "HistorianClientOptions.Host must be set.", nameof(options));
        }

        services.AddSingleton(options);
        services.AddTransient<HistorianClient>();
        return services;
    }
}
