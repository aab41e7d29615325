using System.Diagnostics;

namespace NORLANIA.Troubleshooter.Lib;

public static class UIHelpers
{
    public static void ShowMessage(string message) => ShowMultilineMessage(new[] { message });

    /// <summary>
    /// Writes the lines to Debug output and shows them in an alert on the window's current page.
    /// </summary>
    public static void ShowMultilineMessage(string[] lines)
    {
        var text = string.Join(Environment.NewLine, lines);
        Debug.WriteLine(text);
        var application = Application.Current;
        application?.Dispatcher.Dispatch(() => application.Windows.FirstOrDefault()?.Page?.DisplayAlertAsync("NORLANIA Troubleshooter", text, "OK"));
    }
}

public static class ApplicationRuntime
{
    public static bool IsMaccatalyst => DeviceInfo.Platform == DevicePlatform.MacCatalyst;
}
