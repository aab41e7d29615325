/*
 * Abstracts the host's app data directory and operating system detection.
 */
namespace NORLANIA.Troubleshooter
{
    public interface IPlatform
    {
        string FileSystem_AppDataDirectory { get; }

        bool OperatingSystem_IsWindows();

        bool OperatingSystem_IsMacOS();
    }
}
