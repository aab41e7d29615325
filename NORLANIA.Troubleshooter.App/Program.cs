using ObjCRuntime;
using UIKit;

namespace NORLANIA.Troubleshooter
{
    /// <summary>
    /// Hands control to UIKit, which creates AppDelegate to start MAUI.
    /// </summary>
    public class Program
    {
        // This is the main entry point of the application.
        private static void Main(string[] args) => UIApplication.Main(args, null, typeof(AppDelegate));
    }
}
