// Reads the raw samples of a tag from the stand-in historian server and prints them.
// Usage: dotnet run --project examples/ReadRaw -- <tag> <start> <end> [maxValues]
using System.Globalization;
using DORROTEC.SPHistorianClient;

var start = DateTime.Parse(args[1], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
var end = DateTime.Parse(args[2], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
var maxValues = args.Length > 3 ? int.Parse(args[3], CultureInfo.InvariantCulture) : 1000;

await using var client = new HistorianClient(new HistorianClientOptions
{
    Host = "localhost",
    UserName = @"PLANT\op1",
    Password = "secret",
});

await foreach (var sample in client.ReadRawAsync(args[0], start, end, maxValues))
{
    Console.WriteLine($"{sample.TimestampUtc:O} {sample.NumericValue}");
}
