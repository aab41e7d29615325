/*
 * Tests the troubleshooting library in isolation: Platform fixes which system it reports and where
 * app data lives, Files supplies file lists for the file-collecting check, and Upload answers the
 * uploader's requests without a network. Tests that use TroubleshootingRunner first clear the
 * checks from SimpleIoC and register their own, since the registry is shared by every test.
 */
using System.ComponentModel;
using System.IO.Compression;
using System.Net;
using System.Runtime.InteropServices;
using NORLANIA.Troubleshooter.Helpers;
using NORLANIA.Troubleshooter.Services;
using NORLANIA.Troubleshooter.Troubleshooters;
using Xunit;

// The checks, SimpleIoC and the app's settings are global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NORLANIA.Troubleshooter.Tests;

public class LibraryTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets an empty folder and its zip counts
    /// see only its own files.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    [Fact]
    public async Task OsInformationGivesTheOperatingSystemFactsOnBothSystems()
    {
        var check = new OsInformationTroubleshooter();
        var result = await check.RunAsync();

        Assert.True(check.RunOnWindows && check.RunOnMacOs);
        Assert.Null(result.Exception);
        Assert.Contains(("OSDescription", RuntimeInformation.OSDescription), result.ResultItems);
    }

    [Fact]
    public async Task FileCollectingReadsThePlatformsListAndRecordsAMissingFile()
    {
        File.WriteAllText(Path.Combine(this.folder, "w.log"), "windows log");
        File.WriteAllText(Path.Combine(this.folder, "m.log"), "mac log");
        var windows = new List<(string, string)> { ("W", Path.Combine(this.folder, "w.log")) };
        var macOs = new List<(string, string)> { ("M", Path.Combine(this.folder, "m.log")) };
        // The platform flags choose the list: true reads the Windows list, false the macOS one.
        Task<TroubleShootResult> Run(bool onWindows) => new Files(new Platform(onWindows, !onWindows, this.folder), windows, macOs).RunAsync();

        Assert.Equal(new[] { ("W", "windows log") }, (await Run(true)).ResultItems);
        Assert.Equal(new[] { ("M", "mac log") }, (await Run(false)).ResultItems);
        File.Delete(Path.Combine(this.folder, "m.log"));
        // The missing file is recorded in the result's Exception rather than thrown from RunAsync.
        Assert.IsType<FileNotFoundException>((await Run(false)).Exception);
    }

    [Fact]
    public async Task DisplayDriverRecordsTheFailureWhenPowerShellIsMissing()
    {
        var check = new CurrentDisplayDriverTroubleshooter();
        var result = await check.RunAsync();

        Assert.True(check.RunOnWindows && !check.RunOnMacOs);
        // Expects a machine where PowerShell cannot be started: the failure is kept as a
        // Win32Exception and no items are collected.
        Assert.IsType<Win32Exception>(result.Exception);
        Assert.Empty(result.ResultItems);
    }

    [Fact]
    public async Task RunnerRunsOnlyTheRegisteredChecksThatApplyToThePlatform()
    {
        // Only checks are removed; the registered IPlatform stays, and the two re-registered
        // checks set the expected order.
        SimpleIoC.RegisteredTypes.RemoveAll(t => t.Item2 is ITroubleshooter);
        SimpleIoC.Register(new OsInformationTroubleshooter());
        SimpleIoC.Register(new CurrentDisplayDriverTroubleshooter());
        async Task<List<string>> Run(bool windows, bool macOs) =>
            (await new TroubleshootingRunner(new Platform(windows, macOs, this.folder)).RunAsync()).Select(r => r.toolName).ToList();

        // Windows only runs both in registration order, macOS only skips the display-driver check
        // whose RunOnMacOs is false, and a platform reporting neither runs nothing.
        Assert.Equal(new[] { "OsInformationTroubleshooter", "CurrentDisplayDriverTroubleshooter" }, await Run(true, false));
        Assert.Equal(new[] { "OsInformationTroubleshooter" }, await Run(false, true));
        Assert.Empty(await Run(false, false));
    }

    [Fact]
    public async Task ProcessorWritesTheZipAndReturnsWhetherTheUploadSucceeded()
    {
        var results = new List<(string, TroubleShootResult)> { ("Tool", new TroubleShootResult { ResultItems = { ("Item", "text") } }) };
        var upload = new Upload();
        Task<bool> Process() => new ZipUploadingResultsProcessor(new Platform(false, true, this.folder), upload.Uploader()).ProcessResultsAsync(results);

        Assert.True(await Process());
        var zip = Directory.GetFiles(this.folder, "*.zip").Single();
        // The uploader puts the zip under its own file name below the client's base address.
        Assert.Equal($"http://blobs.test/container/{Path.GetFileName(zip)}", upload.Addresses.Single());
        using (var archive = ZipFile.OpenRead(zip))
            Assert.Equal("Tool/Item", archive.Entries.Single().FullName);
        upload.Status = HttpStatusCode.Forbidden;
        // A refused upload returns false rather than throwing.
        Assert.False(await Process());
        upload.Status = null;
        // An HttpRequestException from the handler also ends in false.
        Assert.False(await Process());
        // One zip per call, three in all: the zip is written whether or not its upload succeeds.
        Assert.Equal(3, Directory.GetFiles(this.folder, "*.zip").Length);
    }

    [Theory]
    [InlineData(HttpStatusCode.Created, true, "All done, you can let support know the ZIP file uploaded.")]
    [InlineData(HttpStatusCode.InternalServerError, false, "Failed to upload, please manually send the analysis zip file")]
    public async Task WorkflowShowsEachStepAndReturnsTheOutcome(HttpStatusCode status, bool uploaded, string completion)
    {
        SimpleIoC.RegisteredTypes.RemoveAll(t => t.Item2 is ITroubleshooter);
        SimpleIoC.Register(new OsInformationTroubleshooter());
        var platform = new Platform(false, true, this.folder);
        var messages = new List<string>();

        var result = await TroubleshootingWorkflowHelper.RunAsync(
            new TroubleshootingRunner(platform), new ZipUploadingResultsProcessor(platform, new Upload { Status = status }.Uploader()), messages.Add);

        // The messages come in this order, the last being the completion text that the result also
        // carries.
        Assert.Equal(new[] { "Running Troubleshooting....", "Uploading results...", completion }, messages);
        Assert.Equal(uploaded, result.UploadCompleted);
        Assert.Equal(completion, result.CompletionMessage);
        // With only the OS-information check registered, ItemCount equals that check's own item
        // count.
        Assert.Equal((await new OsInformationTroubleshooter().RunAsync()).ResultItems.Count, result.ItemCount);
    }

    private sealed class Platform(bool windows, bool macOs, string folder) : IPlatform
    {
        /// <summary>
        /// Also the folder where the processor writes its zips, which is why the processor test
        /// reads them from this.folder.
        /// </summary>
        public string FileSystem_AppDataDirectory => folder;

        public bool OperatingSystem_IsWindows() => windows;

        public bool OperatingSystem_IsMacOS() => macOs;
    }

    private sealed class Files(IPlatform platform, List<(string, string)> windows, List<(string, string)> macOs)
        : PlatformSpecificCollectFilesTroubleshooter(platform)
    {
        protected override List<(string Name, string ActualPath)> TargetFilesWindows => windows;

        protected override List<(string Name, string ActualPath)> TargetFilesMacOs => macOs;
    }

    /// <summary>
    /// Answers each upload with Status, or fails as the network does when Status is null.
    /// </summary>
    private sealed class Upload : HttpMessageHandler
    {
        /// <summary>
        /// Created by default, so uploads succeed until a test changes Status.
        /// </summary>
        public HttpStatusCode? Status { get; set; } = HttpStatusCode.Created;

        /// <summary>
        /// Records every request's address, including those that then fail.
        /// </summary>
        public List<string> Addresses { get; } = new();

        /// <summary>
        /// The base address ends with a slash, so a relative file name is appended below the
        /// container path rather than replacing its last segment.
        /// </summary>
        public BlobUploader Uploader() => new BlobUploader(new HttpClient(this) { BaseAddress = new Uri("http://blobs.test/container/") });

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            this.Addresses.Add(request.RequestUri.AbsoluteUri);
            return this.Status is HttpStatusCode status ? Task.FromResult(new HttpResponseMessage(status)) : throw new HttpRequestException("offline");
        }
    }
}
