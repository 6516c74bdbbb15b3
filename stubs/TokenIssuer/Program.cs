// Stand-in for the identity server that issues the API's bearer tokens.
// Run: dotnet run --project stubs/TokenIssuer -- --urls http://127.0.0.1:5100
namespace NORNEZA.Stubs.TokenIssuer;

/// <summary>Entry point of the stand-in token issuer.</summary>
public static class Program
{
    /// <summary>Starts the issuer on the url given by <c>--urls</c> (default http://127.0.0.1:5100) and waits for shutdown.</summary>
    public static async Task Main(string[] args)
    {
        var url = "http://127.0.0.1:5100";
        for (var i = 0; i < args.Length; i++)
        {
            if (args[i] == "--urls" && i + 1 < args.Length) url = args[i + 1];
            else if (args[i].StartsWith("--urls=", StringComparison.Ordinal)) url = args[i]["--urls=".Length..];
        }
        var app = TokenIssuerApp.Start(url);
        await app.WaitForShutdownAsync();
    }
}
