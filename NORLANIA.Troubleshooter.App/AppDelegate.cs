/*
 * Apple-platform app delegate that hands app construction to MauiProgram.CreateMauiApp.
 */
using Foundation;
using UIKit;

namespace NORLANIA.Troubleshooter
{
    [Register("AppDelegate")]
    public class AppDelegate : MauiUIApplicationDelegate
    {
        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
