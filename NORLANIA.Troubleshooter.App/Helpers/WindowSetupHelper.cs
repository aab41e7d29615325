/*
 * Static home for window setup, with SetDefaultSize taking a target width and height.
 */
namespace NORLANIA.Troubleshooter.Helpers
{
    internal static class WindowSetupHelper
    {
        public static void SetDefaultSize(int width, int height)
        {
        }
    }
}
