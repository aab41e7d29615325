// Stand-in for the troubleshooter's back end (see BackEnd.cs); runs until stopped. The first
// argument is its address, http://127.0.0.1:5091/ when none is given.
using NORLANIA.Troubleshooter.Server;

var address = args.Length > 0 ? args[0] : "http://127.0.0.1:5091/";
new BackEnd(address, Path.Combine(AppContext.BaseDirectory, "accounts.json"), Path.Combine(AppContext.BaseDirectory, "blobs")).Start();
Console.WriteLine($"Back-end stand-in listening on {address}; blobs go to {Path.Combine(AppContext.BaseDirectory, "blobs")}");
await Task.Delay(Timeout.Infinite);
