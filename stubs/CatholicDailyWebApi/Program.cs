// Stand-in for the app's web API server (not published): runs it alone, e.g. --urls http://127.0.0.1:5080.
using CatholicDailyWebApi;

var app = await WebApiServer.StartAsync(args);
Console.WriteLine($"Web API stand-in listening on {string.Join(", ", app.Urls)}");
await app.WaitForShutdownAsync();
