/*
 * Drives the whole app through Host as a user would, with a BackEnd listening on this machine. The
 * static constructor starts that BackEnd, points the app's settings at it and routes trace output
 * into Shown, where the app's Debug messages are read as what it showed. Each test calls Start,
 * which sets the command line, clears Shown and builds a new host, then sends inputs through
 * Handle and checks Describe and Shown.
 */
using System.Diagnostics;
using NORLANIA.Troubleshooter.Lib;
using NORLANIA.Troubleshooter.Server;
using Xunit;

namespace NORLANIA.Troubleshooter.Tests;

/// <summary>
/// Drives the app as a user does, through the host stand-in, with the back end stand-in on this
/// machine; the app's Debug output is read as what it showed.
/// </summary>
public class AppTests
{
    private const string BackEndAddress = "http://127.0.0.1:5097/";
    /// <summary>
    /// Shared by every test here, so AppData keeps zip files from earlier runs; the upload test
    /// therefore picks the newest one.
    /// </summary>
    private static readonly string Folder = Directory.CreateTempSubdirectory().FullName;
    private static readonly StringWriter Shown = new StringWriter();

    static AppTests()
    {
        new BackEnd(BackEndAddress, Path.Combine(AppContext.BaseDirectory, "accounts.json"), Path.Combine(Folder, "blobs")).Start();
        // CreateConfigurationBuilder adds the prefixed environment variables after the JSON file,
        // so these override its two addresses; they are set here, before any host builds its
        // settings.
        Environment.SetEnvironmentVariable("NORLANIA_BlobContainerUrl", BackEndAddress + "blobs/");
        Environment.SetEnvironmentVariable("NORLANIA_AccountSummaryUrl", BackEndAddress + "accounts/summary");
        Trace.Listeners.Add(new TextWriterTraceListener(Shown));
    }

    private static Host.Host Start(params string[] args)
    {
        // The given arguments come first, so Array.IndexOf finds them: Start("-serial", "SN-1002")
        // yields -serial SN-1002 -serial SN-1001 -errorcode E42 and Serial reads SN-1002, while a
        // test without -serial gets SN-1001.
        Constants.CommandArgs = args.Concat(new[] { "-serial", "SN-1001", "-errorcode", "E42" }).ToArray();
        Shown.GetStringBuilder().Clear();
        return Host.Host.Start(false, Folder);
    }

    [Theory]
    [InlineData("SN-1001", "Signals are enabled for this account.")]
    [InlineData("SN-1002", "Signals are not enabled for this account.")]
    [InlineData("SN-0000", "Signals are not enabled for this account.")]
    public void StartTroubleshootingUploadsTheZipAndShowsCompletionAndSignals(string serial, string signals)
    {
        var host = Start("-serial", serial);

        host.Handle("StartBtn");

        var shown = Shown.ToString();
        Assert.Contains("All done, you can let support know the ZIP file uploaded.", shown);
        // ShowMultilineMessage joins lines with Environment.NewLine; for SN-0000 the BackEnd
        // answers 404, GetAccountSummary returns null and the not-enabled line is expected.
        Assert.Contains($"Troubleshooting has finished.{Environment.NewLine}{signals}", shown);
        var fallback = Directory.GetFiles(Path.Combine(Folder, "AppData")).OrderBy(File.GetLastWriteTimeUtc).Last();
        // The BackEnd names each stored blob after the last path segment, so equal bytes show that
        // the newest local zip is the one uploaded.
        Assert.Equal(File.ReadAllBytes(fallback), File.ReadAllBytes(Path.Combine(Folder, "blobs", Path.GetFileName(fallback))));
        Assert.EndsWith("Enabled: StartBtn, GraphicsDriverBtn, WebGlTestBtn, MicTestBtn, WebcamTestBtn", host.Describe());
    }

    [Theory]
    [InlineData("GraphicsDriverBtn", "back", "GPU Driver Detection", "https://troubleshooter.norlania.example/?driverpage?serial_number=SN-1001&e_code=E42")]
    [InlineData("GraphicsDriverBtn", "back", "GPU Driver Detection", "https://troubleshooter.norlania.example/?driverchecks&e_code=E42", "-rundriverchecks")]
    [InlineData("WebGlTestBtn", "message go BACK_TO_TEST_MGR_PAGE", "WebGL Test", "https://troubleshooter.norlania.example/webgl?is_test=false&error_code=E42")]
    [InlineData("WebGlTestBtn", "back", "WebGL Test", "http://pages.test/webgl?is_test=true&error_code=E42", "-testurl", "-gputestbreakoutpageurl", "http://pages.test/webgl?is_test=[is_test]")]
    [InlineData("MicTestBtn", "message BACK_TO_TEST_MGR_PAGE", "Microphone and Speaker Test", "http://pages.test/mic?is_test=true&error_code=E42", "-testurl", "-mictestbreakoutpageurl", "http://pages.test/mic?is_test=[is_test]")]
    [InlineData("WebcamTestBtn", "message BACK_TO_TEST_MGR_PAGE", "Screen Recording", "https://troubleshooter.norlania.example/screenrecording?is_test=false&error_code=E42")]
    public void EachTestPageOpensItsAddressAndReturnsToTheMainPage(string button, string leave, string title, string address, params string[] args)
    {
        var host = Start(args);

        host.Handle(button);
        // Describe lists only main-page buttons, so the empty list shows all of them disabled
        // while a test page is open.
        Assert.Equal($"Pages: Troubleshooter > {title}\nBrowser: {address}\nEnabled: ", host.Describe());
        host.Handle("load");
        Assert.Contains($"Navigated: {address} (Success)", Shown.ToString());
        host.Handle(leave);
        Assert.Equal("Pages: Troubleshooter\nBrowser: \nEnabled: StartBtn, GraphicsDriverBtn, WebGlTestBtn, MicTestBtn, WebcamTestBtn", host.Describe());
    }

    [Fact]
    public async Task TheGpuAndMicrophoneTestsAnswerOnTheLocalServer()
    {
        var host = Start();
        using var client = new HttpClient { BaseAddress = new Uri(WebServer.Address) };

        host.Handle("GraphicsDriverBtn");
        // The host was started with windows false, so the served page reports the MacCatalyst
        // platform.
        Assert.Contains("GPU_RESULTS?os=MacCatalyst", await client.GetStringAsync("gpu_render_test"));
        await client.GetStringAsync("GPU_RESULTS?os=macOS&JSON_gpu_data=%7B%22vendor%22%3A%22x%22%7D");
        // WebServer reads the decoded query string, so the percent-encoded JSON appears as plain
        // text in the Debug line.
        Assert.Contains("GPU results from macOS: {\"vendor\":\"x\"}", Shown.ToString());
        host.Handle("back");
        host.Handle("MicTestBtn");
        Assert.True((await client.GetAsync(Constants.WebViewMicServiceTestUrl)).IsSuccessStatusCode);
        Assert.Contains("mic_service_test called", Shown.ToString());
    }
}
