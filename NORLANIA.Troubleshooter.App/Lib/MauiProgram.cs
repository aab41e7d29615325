using Microsoft.Extensions.Configuration;
using NORLANIA.Troubleshooter.Services;
using NORLANIA.Troubleshooter.Troubleshooters;

namespace NORLANIA.Troubleshooter.Lib;

public static class MauiProgram
{
    /// <summary>
    /// The settings file shipped with the app; environment variables named NORLANIA_ and the
    /// setting override it.
    /// </summary>
    public static IConfigurationBuilder CreateConfigurationBuilder() => new ConfigurationBuilder()
        .SetBasePath(AppContext.BaseDirectory)
        .AddJsonFile("appsettings.json")
        .AddEnvironmentVariables("NORLANIA_");

    /// <summary>
    /// Hands the settings to Constants and registers the platform and the checks that the
    /// troubleshooting runner takes from SimpleIoC.
    /// </summary>
    public static void ConfigureMauiBuilder(MauiAppBuilder builder)
    {
        Constants.Configuration = builder.Configuration;
        var platform = (IPlatform)builder.Services.Single(s => s.ServiceType == typeof(IPlatform)).ImplementationInstance;
        SimpleIoC.Register(platform);
        SimpleIoC.Register(new OsInformationTroubleshooter());
        SimpleIoC.Register(new CurrentDisplayDriverTroubleshooter());
        SimpleIoC.Register(new SEBLogFileCollectingTroubleshooter(platform));
    }
}
