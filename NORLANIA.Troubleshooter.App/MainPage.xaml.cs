/*
 * Runs the troubleshooter's main screen. Each button handler first turns the action buttons off
 * through SetActionButtonsEnabled. The Start handler then runs the Lib troubleshooter and shows
 * its outcome. The other handlers build a test page, a WebView with a CaptureWindow on top, and
 * push it onto the navigation stack. For the WebGL, microphone and screen-recording tests, the URL
 * comes from command-line arguments when -testurl is given and from Constants otherwise. Leaving a
 * test page goes through captureWindow_BackToTestMgrPage, which pops the page and turns the
 * buttons back on. Every WebView navigation is added to a text log.
 */
using NORLANIA.Troubleshooter.Lib;
using System.Diagnostics;
using System.Threading.Tasks;

namespace NORLANIA.Troubleshooter;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// Navigation log built up by AppendResultLog, one line per Navigating or Navigated event of
    /// any test page's WebView.
    /// </summary>
    string resultLog = "";

    /// <summary>
    /// The page of the window that shows this page; null before it is shown.
    /// </summary>
    Page Page => Window?.Page;

    public MainPage()
    {
        // Builds the XAML content, including StartBtn and the other named buttons, so it must run
        // before any handler touches them.
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    /// <summary>
    /// Runs a full troubleshooting pass with the buttons off. On failure it shows the abort and
    /// restart text. On success it shows the standard text and whether the account has signals.
    /// </summary>
    private async void OnStartClicked(object sender, EventArgs e)
    {
        // An async void handler can't be awaited by its caller, so exceptions are caught here and
        // only written to debug output.
        try
        {
            SetActionButtonsEnabled(false);
            var troubleshooter = new Lib.Troubleshooter((type, message) =>
            {
            });

            // Text meant for the user reaches the screen through the showUIMessage callback. The
            // call reports success as a bool, and the Mac Catalyst flag tells the library which
            // platform it runs on.
            bool result = await troubleshooter.Troubleshoot(Constants.CommandArgs, ApplicationRuntime.IsMaccatalyst, showUIMessage: UIHelpers.ShowMessage);

            if (!result)
                UIHelpers.ShowMultilineMessage(new string[] { Constants.AbortText, Constants.TryRestartText });
            else
            {
                // The summary is fetched only after a successful pass. If the summary or its
                // SIGNALS member is null, SignalsEnabled receives false.
                var accountSummary = await troubleshooter.GetAccountSummary(Constants.CommandArgs);
                UIHelpers.ShowMultilineMessage(new string[] { Constants.StandardText, Constants.SignalsEnabled(accountSummary?.SIGNALS != null) });
            }

            SetActionButtonsEnabled(true);
        }
        catch (Exception ex) { Debug.WriteLine(ex); }
    }

    /// <summary>
    /// Opens the GPU driver detection page. It also registers an HTML test with the local web
    /// server.
    /// </summary>
    async void OnGraphicsDriverClicked(object sender, EventArgs e)
    {
        try
        {
            SetActionButtonsEnabled(false);

            // Mac is reported as the literal "macOS". Other platforms use DevicePlatform's own
            // name, for example "WinUI" on Windows.
            var platform = DeviceInfo.Platform == DevicePlatform.macOS ? "macOS" : DeviceInfo.Platform.ToString();

            // Interpolated verbatim string: {{ and }} become single braces in the JavaScript, and
            // {platform} is filled in. After three seconds the script redirects to a local
            // GPU_RESULTS address, passing the OS and the URI-encoded GPU data as query values.
            var htmlContent = $@"<html>
  <head></head>
  <body>
    <script type='text/javascript' src='https://detector.example/settings/webTester/js/detector.js'></script>
    <script type='text/javascript'>
      setTimeout(function () {{  // wait 3 seconds for the GPU detection to finish
        var JSON_gpu_data = JSON.stringify(__gpu__);
        window.location = 'http://localhost:5090/GPU_RESULTS?os={platform}&JSON_gpu_data='+ encodeURI(JSON_gpu_data);
      }}, 3000 );
    </script>
  </body>
</html>";
            var threeDRenderTest = new WebViewCallbackTest("3d_render_test", htmlContent);
            WebServer.AddTest("/gpu_render_test", threeDRenderTest);

            string urlArgs;
            // With -rundriverchecks the driver-checks arguments are used; otherwise the driver
            // page is tagged with the machine's serial number.
            if (Constants.CommandArgs.Contains("-rundriverchecks"))
                urlArgs = Constants.GpuDriverChecks;
            else
                urlArgs = $"{Constants.GpuDriverPage}?serial_number={Constants.Serial}";

            // The test page is pushed only once this page sits in a window; otherwise the handler
            // only logs.
            if (Page != null)
            {
                ContentPage page = new ContentPage();

                // Typed binding with this MainPage as source, so the new page's IsEnabled follows
                // IsBusy each time SetActionButtonsEnabled changes it.
                page.SetBinding(Page.IsEnabledProperty, static (MainPage vm) => vm.IsBusy, source: this);
                var detectorBrowser = new WebView()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                detectorBrowser.Navigated += detectorBrowser_Navigated;
                detectorBrowser.Navigating += detectorBrowser_Navigating;
                // The base URL gets urlArgs as its query, plus e_code rather than error_code. For
                // example, with urlArgs "D" the result is "Base?D&e_code=E".
                detectorBrowser.Source = $"{Constants.GetBaseUrl}?{urlArgs}&e_code={Constants.ErrorCode}";
                var captureWindow = new CaptureWindow();
                captureWindow.BackToTestMgrPage += captureWindow_BackToTestMgrPage;
                page.Title = "GPU Driver Detection";
                Grid grid = new Grid();
                grid.SetBinding(VisualElement.IsEnabledProperty, static (MainPage vm) => vm.IsBusy, source: this);
                grid.Children.Add(detectorBrowser);
                // Both children share the grid's single cell, so the CaptureWindow, added last, is
                // drawn over the browser.
                grid.Children.Add(captureWindow);
                page.Content = grid;
                Debug.WriteLine($"GpuDriverPageLink: {detectorBrowser.Source}");
                // Pushed onto this page's navigation stack; captureWindow_BackToTestMgrPage
                // removes it again with PopAsync.
                await Navigation.PushAsync(page);
            }
            else
                Debug.WriteLine("Page is null");
        }
        catch (Exception ex) { Debug.WriteLine(ex); }
    }

    /// <summary>
    /// Opens the WebGL test page, overlaid with a CaptureWindow that can send the user back.
    /// </summary>
    async void OnWebGlTestClicked(object sender, EventArgs e)
    {
        try
        {
            SetActionButtonsEnabled(false);
            string urlArgs;
            // With -testurl the page URL comes from the -gputestbreakoutpageurl argument, with the
            // "[is_test]" placeholder replaced by "true".
            if (Constants.CommandArgs.Contains("-testurl"))
                urlArgs = CommandLine.Arguments.ParseArguments(Constants.CommandArgs).Get<string>("-gputestbreakoutpageurl").Replace("[is_test]", "true");
            else
                urlArgs = Constants.GetWebGlTestBreakoutPage;

            // The join with & expects urlArgs to already hold a query string. For example, "P?a=b"
            // becomes "P?a=b&error_code=E".
            var url = $"{urlArgs}&error_code={Constants.ErrorCode}";

            if (Page != null)
            {
                ContentPage page = new ContentPage();
                var captureWindow = new CaptureWindow();
                // Script messages may arrive off the UI thread. Any message containing
                // BACK_TO_TEST_MGR_PAGE is sent to the main thread and leaves the page the same
                // way the CaptureWindow button does; the null arguments are ignored by that
                // handler.
                captureWindow.webView.ImplicitHandler = message =>
                {
                    Debug.WriteLine($"Message from Javascript: {message}");
                    if (message.Contains("BACK_TO_TEST_MGR_PAGE"))
                        Device.BeginInvokeOnMainThread(() => captureWindow_BackToTestMgrPage(null, null));
                };
                captureWindow.BackToTestMgrPage += captureWindow_BackToTestMgrPage; // if users press Back to application button
                var detectorBrowser = new WebView()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                detectorBrowser.Navigated += detectorBrowser_Navigated;
                detectorBrowser.Navigating += detectorBrowser_Navigating;
                detectorBrowser.Source = url;
                page.Title = "WebGL Test";
                Grid grid = new Grid();
                grid.Children.Add(detectorBrowser);
                grid.Children.Add(captureWindow);
                page.Content = grid;
                Debug.WriteLine($"WebGLTestPageLink: {detectorBrowser.Source}");
                await Navigation.PushAsync(page);
            }
            else
                Debug.WriteLine("Page is null");
        }
        catch (Exception ex) { Debug.WriteLine(ex); }
    }
    /// <summary>
    /// Opens the microphone and speaker test page after registering the mic service test with the
    /// local web server.
    /// </summary>
    async void OnMicTestClicked(object sender, EventArgs args)
    {
        try
        {
            SetActionButtonsEnabled(false);
            string urlArgs;

            // Same URL rule as the WebGL test, read from -mictestbreakoutpageurl.
            if (Constants.CommandArgs.Contains("-testurl"))
                urlArgs = CommandLine.Arguments.ParseArguments(Constants.CommandArgs).Get<string>("-mictestbreakoutpageurl").Replace("[is_test]", "true");
            else
                urlArgs = Constants.GetMicTestBreakoutPage;

            var url = $"{urlArgs}&error_code={Constants.ErrorCode}";

            // Register HTTP Server
            var getMicrophoneDevicesTest = new WebViewCallbackTest("mic_service_test");
            // The test is registered before the page below is shown, so the local server can
            // already answer when it loads.
            await WebServer.AddTest(Constants.WebViewMicServiceTestUrl, getMicrophoneDevicesTest);

            if (Page != null)
            {
                ContentPage page = new ContentPage();

                var captureWindow = new CaptureWindow();
                captureWindow.webView.ImplicitHandler = message =>
                {
                    Debug.WriteLine($"Message from Javascript: {message}");
                    if (message.Contains("BACK_TO_TEST_MGR_PAGE"))
                        Device.BeginInvokeOnMainThread(() => captureWindow_BackToTestMgrPage(null, null));
                };
                captureWindow.BackToTestMgrPage += captureWindow_BackToTestMgrPage; // if users press Back to application button
                var detectorBrowser = new WebView()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                detectorBrowser.Navigated += detectorBrowser_Navigated;
                detectorBrowser.Navigating += detectorBrowser_Navigating;
                detectorBrowser.Source = url;
                page.Title = "Microphone and Speaker Test";
                Grid grid = new Grid();
                grid.Children.Add(detectorBrowser);
                grid.Children.Add(captureWindow);
                page.Content = grid;
                Debug.WriteLine($"MicTestPageLink: {detectorBrowser.Source}");
                await Navigation.PushAsync(page);
            }
            else
                Debug.WriteLine("Page is null");
        }
        catch (Exception ex) { Debug.WriteLine(ex); }
    }
    /// <summary>
    /// Opens the screen recording test page; apart from its URL argument and title, it is built
    /// like the WebGL test page.
    /// </summary>
    async void OnScreenRecordingTestClicked(object sender, EventArgs e)
    {
        try
        {
            SetActionButtonsEnabled(false);
            string urlArgs;
            // Same URL rule as the WebGL test, read from -screenrecordingbreakoutpageurl.
            if (Constants.CommandArgs.Contains("-testurl"))
                urlArgs = CommandLine.Arguments.ParseArguments(Constants.CommandArgs).Get<string>("-screenrecordingbreakoutpageurl").Replace("[is_test]", "true");
            else
                urlArgs = Constants.GetScreenRecordingBreakoutPage;

            var url = $"{urlArgs}&error_code={Constants.ErrorCode}";

            if (Page != null)
            {
                ContentPage captureWindowPage = new ContentPage();
                var captureWindow = new CaptureWindow();
                captureWindow.webView.ImplicitHandler = message =>
                {
                    Debug.WriteLine($"Message from Javascript: {message}");
                    if (message.Contains("BACK_TO_TEST_MGR_PAGE"))
                        Device.BeginInvokeOnMainThread(() => captureWindow_BackToTestMgrPage(null, null));
                };
                captureWindow.BackToTestMgrPage += captureWindow_BackToTestMgrPage; // if users press Back to application button
                var detectorBrowser = new WebView()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                detectorBrowser.Navigated += detectorBrowser_Navigated;
                detectorBrowser.Navigating += detectorBrowser_Navigating;
                detectorBrowser.Source = url;
                captureWindowPage.Title = "Screen Recording";
                Grid grid = new Grid();
                grid.Children.Add(detectorBrowser);
                grid.Children.Add(captureWindow);
                captureWindowPage.Content = grid;
                Debug.WriteLine($"ScreenrecordingTestPageLink: {detectorBrowser.Source}");
                await Navigation.PushAsync(captureWindowPage);
            }
            else
                Debug.WriteLine("Page is null");
        }
        catch (Exception ex) { Debug.WriteLine(ex); }
    }

    /// <summary>
    /// Switches all five action buttons together. Every click handler calls it with false first;
    /// the Start handler and the back handler call it with true.
    /// </summary>
    void SetActionButtonsEnabled(bool isEnabled)
    {
        // The page is busy while its buttons are off; the GPU page is bound to be enabled only then.
        IsBusy = !isEnabled;
        StartBtn.IsEnabled = isEnabled;
        GraphicsDriverBtn.IsEnabled = isEnabled;
        WebGlTestBtn.IsEnabled = isEnabled;
        MicTestBtn.IsEnabled = isEnabled;
        WebcamTestBtn.IsEnabled = isEnabled;
    }

    /// <summary>
    /// Leaves the test page and turns the buttons on again.
    /// </summary>
    async void captureWindow_BackToTestMgrPage(object sender, EventArgs e)
    {
        try
        {
            // The test page is popped before the buttons are turned on again. If PopAsync throws,
            // the buttons stay off and the error is only logged.
            await Navigation.PopAsync();
            SetActionButtonsEnabled(true);
        }
        catch (Exception ex) { Debug.WriteLine(ex); }
    }

    /// <summary>
    /// Logs each URL the test browser is about to load.
    /// </summary>
    void detectorBrowser_Navigating(object sender, WebNavigatingEventArgs e) => AppendResultLog($"Navigating: {e.Url}");

    /// <summary>
    /// Logs each finished navigation with its WebNavigationResult, for example "Navigated: U
    /// (Success)".
    /// </summary>
    void detectorBrowser_Navigated(object sender, WebNavigatedEventArgs e) => AppendResultLog($"Navigated: {e.Url} ({e.Result})");

    void AppendResultLog(string message)
    {
        // Each call adds one CRLF-terminated line.
        resultLog += $"{message}\r\n";
        // The same line also goes to debug output, without the CRLF.
        Debug.WriteLine(message);
    }
}
