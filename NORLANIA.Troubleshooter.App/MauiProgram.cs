using NORLANIA.Troubleshooter.Helpers;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace NORLANIA.Troubleshooter
{
    public class MauiGenericPlatform : IPlatform
    {
        static MauiGenericPlatform()
        {
            Instance = new MauiGenericPlatform();
        }
        private MauiGenericPlatform()
        { }
        public static IPlatform Instance { get; }
        public string FileSystem_AppDataDirectory
        { get { return FileSystem.Current.AppDataDirectory; } }
        public bool OperatingSystem_IsWindows()
        { return DeviceInfo.Platform == DevicePlatform.WinUI; }
        public bool OperatingSystem_IsMacOS()
        { return DeviceInfo.Platform == DevicePlatform.MacCatalyst || DeviceInfo.Platform == DevicePlatform.macOS; }
    }
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder
                .UseMauiApp<App>()
                .ConfigureFonts(fonts =>
                {
                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                    fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                });

            builder.Configuration.AddConfiguration(NORLANIA.Troubleshooter.Lib.MauiProgram.CreateConfigurationBuilder().Build());

            builder.Services.AddSingleton<IPlatform>(MauiGenericPlatform.Instance);
#if WINDOWS
            builder.Services.AddSingleton<IWindowResizer, NORLANIA.Troubleshooter.WebApp.WindowResizer>();
#elif MACCATALYST
            builder.Services.AddSingleton<IWindowResizer, NORLANIA.Troubleshooter.MacCatalyst.WindowResizer>();
#else
            builder.Services.AddSingleton<IWindowResizer, NoOpWindowResizer>();
#endif
            NORLANIA.Troubleshooter.Lib.MauiProgram.ConfigureMauiBuilder(builder);


#if DEBUG
            builder.Logging.AddDebug();
#endif

            return builder.Build();
        }
    }

}
