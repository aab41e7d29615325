/*
 * Holds a self-contained HTML page that tests WebGL in a browser and reports whether hardware
 * acceleration is active, alongside a record for the outcome of a graphics driver check. The
 * page's script runs on load, gets a WebGL context, reads the unmasked renderer name and sorts it
 * by substring into accelerated or software emulation. The class itself keeps the markup as a
 * constant string.
 */
namespace NORLANIA.Troubleshooter.Helpers
{
    /// <summary>
    /// DownloadUrl and RequiresDownloadPrompt are optional, so a result can be built from just a
    /// title and a message.
    /// </summary>
    internal sealed record GraphicsDriverCheckResult(string Title, string Message, string DownloadUrl = "", bool RequiresDownloadPrompt = false);
    /// <summary>
    /// Keeps the test page as one string so it can be handed to a browser or web view without
    /// separate files.
    /// </summary>
    internal static class WebGlTestHelper
    {
        /// <summary>
        /// Verbatim string, so each doubled quote becomes a single double quote in the page; that
        /// is how the script's innerHTML literals get their quotes. The script tries 'webgl', then
        /// 'experimental-webgl', and stops with an error if neither exists. With
        /// WEBGL_debug_renderer_info it lowercases the renderer before matching, so a name
        /// containing 'LLVMpipe' hits 'llvmpipe' and is reported as disabled. Matching is by
        /// substring, so any name containing 'warp' or 'software' anywhere also counts as software.
        /// Names matching none of the five count as accelerated. Without the extension it only
        /// warns that the status is unknown.
        /// </summary>
        private const string HtmlContent = @"<!DOCTYPE html>
<html>
<head>
    <title>WelriVex-ID™ WebGL Hardware Test</title>
    <style>
        body { font-family: -apple-system, BlinkMacSystemFont, 'Segoe UI', Roboto, Helvetica, Arial, sans-serif; text-align: center; padding: 40px; background: #f4f5f7; }
        .card { background: white; padding: 40px; border-radius: 12px; box-shadow: 0 4px 12px rgba(0,0,0,0.1); max-width: 600px; margin: auto; }
        h1 { color: #333; }
        .success { color: #10B981; font-size: 20px; font-weight: bold; margin: 20px 0; }
        .error { color: #EF4444; font-size: 20px; font-weight: bold; margin: 20px 0; }
        .details { color: #6B7280; font-size: 14px; background: #F3F4F6; padding: 15px; border-radius: 6px; display: inline-block; margin-top: 20px; text-align: left; word-break: break-all; }
    </style>
</head>
<body>
    <div class='card'>
        <h1>WebGL Hardware Acceleration Status</h1>
        <div id='result'>Testing...</div>
        <div id='details' class='details'></div>
    </div>
    <script>
        window.onload = function() {
            var canvas = document.createElement('canvas');
            var gl = canvas.getContext('webgl') || canvas.getContext('experimental-webgl');
            var resultEl = document.getElementById('result');
            var detailsEl = document.getElementById('details');

            if (!gl) {
                resultEl.innerHTML = ""<div class='error'>❌ WebGL is NOT supported or is disabled in your browser.</div>"";
                return;
            }

            var debugInfo = gl.getExtension('WEBGL_debug_renderer_info');
            if (debugInfo) {
                var renderer = gl.getParameter(debugInfo.UNMASKED_RENDERER_WEBGL);
                detailsEl.innerHTML = ""<strong>Detected Renderer:</strong><br/>"" + renderer;
                var rLower = renderer.toLowerCase();

                if (rLower.indexOf('swiftshader') !== -1 ||
                    rLower.indexOf('llvmpipe') !== -1 ||
                    rLower.indexOf('microsoft basic render') !== -1 ||
                    rLower.indexOf('warp') !== -1 ||
                    rLower.indexOf('software') !== -1) {
                    resultEl.innerHTML = ""<div class='error'>❌ Hardware Acceleration is DISABLED.<br/><br/>The browser is using CPU software emulation, which is too slow and will cause issues.</div>"";
                } else {
                    resultEl.innerHTML = ""<div class='success'>✅ Hardware Acceleration is ENABLED and working correctly!</div>"";
                }
            } else {
                resultEl.innerHTML = ""<div class='error'>⚠️ WebGL is supported, but cannot detect hardware acceleration status.</div>"";
            }
        };
    </script>
</body>
</html>";
    }
}
