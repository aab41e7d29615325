// Stand-in for the troubleshooter's back end, which these machines cannot reach: a PUT under
// /blobs/ stores the blob in a folder of its own and answers 201; GET /accounts/summary answers
// for ?serial_number= from the data file, and 404 for a serial number it does not hold.
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace NORLANIA.Troubleshooter.Server;

public sealed class BackEnd(string address, string accountsFile, string blobFolder)
{
    private readonly HttpListener listener = new HttpListener();

    public void Start()
    {
        Directory.CreateDirectory(blobFolder);
        this.listener.Prefixes.Add(address);
        this.listener.Start();
        _ = Task.Run(this.ServeAsync);
    }

    private async Task ServeAsync()
    {
        while (this.listener.IsListening)
        {
            var context = await this.listener.GetContextAsync();
            var request = context.Request;
            var response = context.Response;
            var path = request.Url.AbsolutePath;
            if (request.HttpMethod == "PUT" && path.StartsWith("/blobs/"))
            {
                using (var file = File.Create(Path.Combine(blobFolder, Path.GetFileName(path))))
                    await request.InputStream.CopyToAsync(file);
                response.StatusCode = 201;
            }
            else if (request.HttpMethod == "GET" && path == "/accounts/summary")
            {
                var accounts = JsonNode.Parse(await File.ReadAllTextAsync(accountsFile)).AsObject();
                if (accounts.TryGetPropertyValue(request.QueryString["serial_number"] ?? "", out var summary))
                {
                    response.ContentType = "application/json";
                    await JsonSerializer.SerializeAsync(response.OutputStream, summary);
                }
                else
                    response.StatusCode = 404;
            }
            else
                response.StatusCode = 404;
            Console.WriteLine($"{request.HttpMethod} {request.Url} -> {response.StatusCode}");
            response.Close();
        }
    }
}
