// Stand-in for the Mac Catalyst start (UIKit and AppDelegate), which these machines lack: it sets
// MAUI's platform part (dispatcher, DeviceInfo, FileSystem) as the platform's start does, creates
// the app's window through MauiProgram.CreateMauiApp() and hands typed input to that window.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Dispatching;
using NORLANIA.Troubleshooter.Lib;

namespace NORLANIA.Troubleshooter.Host;

public sealed class Host
{
    private static readonly MainLoop Loop = new MainLoop();

    private Host(Window window)
    {
        this.Shell = (Shell)window.Page;
        this.MainPage = (MainPage)this.Shell.CurrentPage;
    }

    private Shell Shell { get; }

    private MainPage MainPage { get; }

    private ContentPage TopPage => (ContentPage)this.Shell.Navigation.NavigationStack.LastOrDefault() ?? this.MainPage;

    private WebView Browser => (this.TopPage.Content as Grid)?.Children.OfType<WebView>().FirstOrDefault();

    private CaptureWindow CaptureWindow => (this.TopPage.Content as Grid)?.Children.OfType<CaptureWindow>().FirstOrDefault();

    /// <summary>
    /// Starts the app as MacCatalyst, or as WinUI for the Windows head, with its app data under
    /// the given folder.
    /// </summary>
    public static Host Start(bool windows, string folder)
    {
        DispatcherProvider.SetCurrent(Loop);
        SetCurrent(typeof(DeviceInfo), new HostDeviceInfo(windows ? DevicePlatform.WinUI : DevicePlatform.MacCatalyst));
        SetCurrent(typeof(FileSystem), new HostFileSystem(folder));
        Window window = null;
        Loop.Run(() =>
        {
            var app = MauiProgram.CreateMauiApp();
            window = (Window)app.Services.GetRequiredService<IApplication>().CreateWindow(new ActivationState(new MauiContext(app.Services)));
        });
        return new Host(window);
    }

    /// <summary>
    /// A button's x:Name clicks it; "back" presses the top page's Back to application button;
    /// "message TEXT" delivers a script message to its webView; "load" makes its browser report
    /// navigating to and having loaded its address.
    /// </summary>
    public void Handle(string line) => Loop.Run(() =>
    {
        if (this.MainPage.FindByName<Button>(line) is Button button)
            ((IButtonController)button).SendClicked();
        else if (line == "back")
            ((IButtonController)((Layout)this.CaptureWindow.Content).Children.OfType<Button>().First()).SendClicked();
        else if (line.StartsWith("message "))
            ((IHybridWebView)this.CaptureWindow.webView).RawMessageReceived(line["message ".Length..]);
        else if (line == "load")
        {
            var source = this.Browser.Source;
            var url = ((UrlWebViewSource)source).Url;
            ((IWebViewController)this.Browser).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url));
            ((IWebViewController)this.Browser).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
        }
        else
            Console.WriteLine($"Unknown input: {line}");
    });

    public string Describe()
    {
        var buttons = ((Layout)this.MainPage.Content).Children.OfType<Button>().Where(b => b.IsEnabled).Select(b => b.StyleId);
        return $"Pages: {string.Join(" > ", this.Shell.Navigation.NavigationStack.Select(p => (p ?? this.MainPage).Title))}\n"
            + $"Browser: {(this.Browser?.Source as UrlWebViewSource)?.Url}\n"
            + $"Enabled: {string.Join(", ", buttons)}";
    }

    private static void SetCurrent(Type type, object implementation) =>
        type.GetMethod("SetCurrent", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { implementation });

    private sealed class HostDeviceInfo(DevicePlatform platform) : IDeviceInfo
    {
        public string Model => "Host stand-in";
        public string Manufacturer => "NORLANIA";
        public string Name => Environment.MachineName;
        public string VersionString => Environment.OSVersion.VersionString;
        public Version Version => Environment.OSVersion.Version;
        public DevicePlatform Platform => platform;
        public DeviceIdiom Idiom => DeviceIdiom.Desktop;
        public DeviceType DeviceType => DeviceType.Physical;
    }

    private sealed class HostFileSystem(string folder) : IFileSystem
    {
        public string CacheDirectory => Path.Combine(folder, "Cache");
        public string AppDataDirectory => Path.Combine(folder, "AppData");
        public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new NotSupportedException();
        public Task<bool> AppPackageFileExistsAsync(string filename) => throw new NotSupportedException();
    }
}
