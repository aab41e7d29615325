namespace NORLANIA.Troubleshooter.Lib;

/// <summary>
/// The view laid over each test page: a button back to the main page, and a web view whose
/// page script messages reach ImplicitHandler.
/// </summary>
public class CaptureWindow : ContentView
{
    public readonly CaptureWebView webView = new CaptureWebView();

    public CaptureWindow()
    {
        var backButton = new Button { Text = "Back to application" };
        backButton.Clicked += (sender, e) => BackToTestMgrPage?.Invoke(this, e);
        VerticalOptions = LayoutOptions.End;
        Content = new VerticalStackLayout { Children = { backButton, webView } };
    }

    public event EventHandler BackToTestMgrPage;
}

public class CaptureWebView : HybridWebView
{
    public CaptureWebView()
    {
        RawMessageReceived += (sender, e) => ImplicitHandler?.Invoke(e.Message);
    }

    public Action<string> ImplicitHandler { get; set; }
}
