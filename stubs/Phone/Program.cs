// Stand-in for the Android phone that hosts the app: starts it, prints the screen, reads typed commands until "quit".
using CatholicDailyReadings.StandIns;

var phone = await Phone.StartAsync();
Console.WriteLine(await phone.SettleAsync());
while (Console.ReadLine() is { } line && line.Trim() != "quit")
{
    if (line.Trim().Length == 0) continue;
    Console.WriteLine(await phone.RunAsync(line));
}
await phone.StopAsync();
