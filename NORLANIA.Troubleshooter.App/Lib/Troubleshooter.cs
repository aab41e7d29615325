using System.Net.Http.Json;
using NORLANIA.Troubleshooter.Helpers;
using NORLANIA.Troubleshooter.Services;

namespace NORLANIA.Troubleshooter.Lib;

/// <summary>
/// The account summary's values that the main page reads; SIGNALS is null when absent.
/// </summary>
public class AccountSummary
{
    public object SIGNALS { get; set; }
}

/// <summary>
/// Runs one troubleshooting pass through the library and asks the back end for the account
/// summary; log receives (type, message) pairs.
/// </summary>
public class Troubleshooter
{
    private static readonly HttpClient HttpClient = new HttpClient();
    private readonly Action<string, string> log;

    public Troubleshooter(Action<string, string> log)
    {
        this.log = log;
    }

    /// <summary>
    /// False when the pass could not finish; a failed upload still finishes, with the manual-send
    /// message.
    /// </summary>
    public async Task<bool> Troubleshoot(string[] args, bool isMaccatalyst, Action<string> showUIMessage)
    {
        try
        {
            var platform = (IPlatform)SimpleIoC.RegisteredTypes.First(t => t.Item1 == typeof(IPlatform)).Item2;
            var uploader = new BlobUploader(new HttpClient { BaseAddress = new Uri(Constants.BlobContainerUrl) });
            var result = await TroubleshootingWorkflowHelper.RunAsync(new TroubleshootingRunner(platform), new ZipUploadingResultsProcessor(platform, uploader), showUIMessage);
            this.log("Info", $"{result.ItemCount} items collected; uploaded: {result.UploadCompleted}");
            return true;
        }
        catch (Exception ex)
        {
            this.log("Error", ex.ToString());
            return false;
        }
    }

    /// <summary>
    /// The account summary for the serial number given with -serial, or null when the call fails.
    /// </summary>
    public async Task<AccountSummary> GetAccountSummary(string[] args)
    {
        try
        {
            var serial = CommandLine.Arguments.ParseArguments(args).Get<string>("-serial");
            return await HttpClient.GetFromJsonAsync<AccountSummary>($"{Constants.AccountSummaryUrl}?serial_number={Uri.EscapeDataString(serial ?? "")}");
        }
        catch (Exception ex)
        {
            this.log("Error", ex.ToString());
            return null;
        }
    }
}
