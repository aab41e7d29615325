using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using NORLANIA.Troubleshooter.Troubleshooters;

namespace NORLANIA.Troubleshooter.Services
{
    public partial class ZipUploadingResultsProcessor : ITroubleshootResultsProcessor
    {
        /// <summary>
        /// Platform and uploader used to zip the results and send them to blob storage.
        /// </summary>
        private IPlatform platform;
        private readonly BlobUploader blobUploader;

        public ZipUploadingResultsProcessor(IPlatform platform, BlobUploader uploader)
        {
            this.platform = platform;
            this.blobUploader = uploader;
        }

        /// <summary>
        /// Writes the ZIP into the app data folder first, so it is there to send by hand, then
        /// uploads it under the same new name, relative to the uploader's blob container address.
        /// </summary>
        public async Task<bool> ProcessResultsAsync(List<(string toolName, TroubleShootResult result)> results)
        {
            var bytes = await new Zipper().GetBytesForZippedFilesAsync(results);
            var name = $"troubleshooting-{Guid.NewGuid():N}.zip";
            Directory.CreateDirectory(this.platform.FileSystem_AppDataDirectory);
            await File.WriteAllBytesAsync(Path.Combine(this.platform.FileSystem_AppDataDirectory, name), bytes);
            try
            {
                return await this.blobUploader.UploadBlobAsync(bytes, name);
            }
            catch (HttpRequestException)
            {
                return false;
            }
        }
    }
}
