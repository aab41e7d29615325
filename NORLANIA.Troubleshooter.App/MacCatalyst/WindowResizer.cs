/*
 * Mac Catalyst IWindowResizer, which MauiProgram registers as the singleton in MACCATALYST builds.
 */
namespace NORLANIA.Troubleshooter.MacCatalyst
{
    public class WindowResizer : IWindowResizer
    {
        public void SetWindowSize(int width, int height)
        {
        }
    }
}
