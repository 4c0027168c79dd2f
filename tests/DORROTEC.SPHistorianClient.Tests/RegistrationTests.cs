/*
 * Checks that AddZbSpHistorianClient registers a resolvable HistorianClient along with the very
 * options instance it was given, and that it rejects a whitespace Host with ArgumentException
 * while registering, before any service provider is built.
 */
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace DORROTEC.SPHistorianClient.Tests;

public sealed class RegistrationTests
{
    [Fact]
    public async Task AddZbSpHistorianClient_ResolvesClientWithOptions_AndRejectsBlankHost()
    {
        var options = new HistorianClientOptions { Host = "localhost" };
        await using var provider = new ServiceCollection().AddZbSpHistorianClient(options).BuildServiceProvider();

        Assert.NotNull(provider.GetRequiredService<HistorianClient>());
        Assert.Same(options, provider.GetRequiredService<HistorianClientOptions>());
        Assert.Throws<ArgumentException>(() => new ServiceCollection().AddZbSpHistorianClient(new HistorianClientOptions { Host = " " }));
    }
}
