// Stand-in for Program.cs and AppDelegate on a Mac: starts the app and reads typed lines (see
// Host.Handle) until end of input. "--windows" starts it as the Windows head; the other
// arguments (-serial, -errorcode, -testurl, ...) reach the app as its command line.
using System.Diagnostics;
using NORLANIA.Troubleshooter.Host;

Trace.Listeners.Add(new ConsoleTraceListener());
var host = Host.Start(args.Contains("--windows"), AppContext.BaseDirectory);
Console.WriteLine(host.Describe());
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        host.Handle(line.Trim());
    }
    catch (Exception ex)
    {
        Console.WriteLine($"{line}: {ex.Message}");
    }

    Console.WriteLine(host.Describe());
}
