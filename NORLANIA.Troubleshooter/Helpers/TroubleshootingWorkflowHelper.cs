/*
 * Runs one troubleshooting pass and reports its outcome to the caller. RunAsync shows the running
 * message and awaits the runner. It then shows the uploading message, awaits the processor, and
 * shows the success or manual-send text chosen by the processor's boolean. The returned object is
 * immutable and carries that same final message, the upload flag and an item count. Nothing is
 * caught here, so an exception from the runner or processor propagates after the messages already
 * shown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NORLANIA.Troubleshooter.Services;

namespace NORLANIA.Troubleshooter.Helpers
{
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
        private const string RunningMessage = "Running Troubleshooting....";
        private const string UploadingMessage = "Uploading results...";
        private const string ManualSendMessage = "Failed to upload, please manually send the analysis zip file";
        private const string UploadSucceededMessage = "All done, you can let support know the ZIP file uploaded.";

        /// <summary>
        /// Runs the checks, hands their results to the processor and shows each step's message.
        /// </summary>
        public static async Task<TroubleshootingWorkflowResult> RunAsync(TroubleshootingRunner runner, ITroubleshootResultsProcessor processor, Action<string> showMessage)
        {
            showMessage(RunningMessage);
            var results = await runner.RunAsync();
            showMessage(UploadingMessage);
            var uploaded = await processor.ProcessResultsAsync(results);
            var message = uploaded ? UploadSucceededMessage : ManualSendMessage;
            showMessage(message);
            // Counts items over all tools, including any that a failed check gathered before its
            // exception; tools with 3 and 0 items give 3.
            return new TroubleshootingWorkflowResult(uploaded, message, results.Sum(r => r.result.ResultItems.Count));
        }
    }
}
