/*
 * Gathers the texts the app shows, the -serial and -errorcode values and the back-end addresses.
 * Nothing is cached: each read parses CommandArgs or indexes Configuration again, so every value
 * follows whatever was last assigned to them.
 */
using Microsoft.Extensions.Configuration;

namespace NORLANIA.Troubleshooter.Lib;

/// <summary>
/// Texts shown to the user, values from the command line, and addresses from the settings that
/// MauiProgram.ConfigureMauiBuilder hands over.
/// </summary>
public static class Constants
{
    public const string AbortText = "Troubleshooting could not finish.";
    public const string TryRestartText = "Please restart the troubleshooter and try again.";
    public const string StandardText = "Troubleshooting has finished.";
    public const string GpuDriverPage = "driverpage";
    public const string GpuDriverChecks = "driverchecks";
    public const string WebViewMicServiceTestUrl = "/mic_service_test";

    /// <summary>
    /// Null until assigned; the address properties below index it directly, so reading any of them
    /// before that throws.
    /// </summary>
    public static IConfiguration Configuration { get; set; }

    /// <summary>
    /// Settable so the command line can be replaced; Serial and ErrorCode parse it anew on every
    /// access.
    /// </summary>
    public static string[] CommandArgs { get; set; } = Environment.GetCommandLineArgs();

    public static string Serial => CommandLine.Arguments.ParseArguments(CommandArgs).Get<string>("-serial");
    public static string ErrorCode => CommandLine.Arguments.ParseArguments(CommandArgs).Get<string>("-errorcode");

    public static string GetBaseUrl => Configuration["TroubleshooterBaseUrl"];
    public static string GetWebGlTestBreakoutPage => Configuration["WebGlTestBreakoutPage"];
    public static string GetMicTestBreakoutPage => Configuration["MicTestBreakoutPage"];
    public static string GetScreenRecordingBreakoutPage => Configuration["ScreenRecordingBreakoutPage"];
    public static string AccountSummaryUrl => Configuration["AccountSummaryUrl"];
    public static string BlobContainerUrl => Configuration["BlobContainerUrl"];

    /// <summary>
    /// Example: true gives "Signals are enabled for this account.", false gives "Signals are not
    /// enabled for this account."
    /// </summary>
    public static string SignalsEnabled(bool enabled) => $"Signals are {(enabled ? "enabled" : "not enabled")} for this account.";
}
