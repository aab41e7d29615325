using NORLANIA.Troubleshooter.Services;

namespace NORLANIA.Troubleshooter.Helpers
{
    /// <summary>
    /// Outcome of one run: whether the upload worked, the message to show, and how many items were
    /// collected.
    /// </summary>
    public sealed class TroubleshootingWorkflowResult
    {
        private readonly bool uploadCompleted;
        private readonly string completionMessage;
        private readonly int itemCount;

        public TroubleshootingWorkflowResult(bool uploadCompleted, string completionMessage, int itemCount)
        {
            this.uploadCompleted = uploadCompleted;
            this.completionMessage = completionMessage;
            this.itemCount = itemCount;
        }

        public bool UploadCompleted
        {
            get { return this.uploadCompleted; }
        }

        public string CompletionMessage
        {
            get { return this.completionMessage; }
        }

        public int ItemCount
        {
            get { return this.itemCount; }
        }
    }

    public static class TroubleshootingWorkflowHelper
    {
        /// <summary>
        /// Progress and completion texts shown to the user; the manual-send message applies when
        /// the upload fails, and the ZIP file is then the fallback.
        /// </summary>
        private const string RunningMessage = "Running Troubleshooting....";
        private const string UploadingMessage = "Uploading results...";
        private const string ManualSendMessage = "Failed to upload, please manually send the analysis zip file";
        private const string UploadSucceededMessage = "All done, you can let support know the ZIP file uploaded.";
    }
}
