using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Text;

namespace NORLANIA.Troubleshooter.Lib;

/// <summary>
/// A test that the local web server answers for: the page it serves, if any.
/// </summary>
public class WebViewCallbackTest(string name, string html = null)
{
    public string Name => name;

    public string Html => html;
}

/// <summary>
/// The local web server that the test pages call, started when the first test is added. Calls
/// and GPU results are reported to Debug output.
/// </summary>
public static class WebServer
{
    public const string Address = "http://localhost:5090/";
    private static readonly ConcurrentDictionary<string, WebViewCallbackTest> Tests = new();
    private static HttpListener listener;

    public static Task AddTest(string path, WebViewCallbackTest test)
    {
        Tests[path] = test;
        lock (Tests)
        {
            if (listener == null)
            {
                listener = new HttpListener();
                listener.Prefixes.Add(Address);
                listener.Start();
                _ = Task.Run(ServeAsync);
            }
        }

        return Task.CompletedTask;
    }

    private static async Task ServeAsync()
    {
        while (true)
        {
            var context = await listener.GetContextAsync();
            var response = context.Response;
            var body = Array.Empty<byte>();
            var path = context.Request.Url.AbsolutePath;
            if (path == "/GPU_RESULTS")
                Debug.WriteLine($"GPU results from {context.Request.QueryString["os"]}: {context.Request.QueryString["JSON_gpu_data"]}");
            else if (Tests.TryGetValue(path, out var test))
            {
                Debug.WriteLine($"{test.Name} called: {context.Request.Url}");
                body = Encoding.UTF8.GetBytes(test.Html ?? "");
                response.ContentType = "text/html; charset=utf-8";
            }
            else
                response.StatusCode = 404;
            await response.OutputStream.WriteAsync(body);
            response.Close();
        }
    }
}
