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
    }
}
