/*
 * Uploads a byte array with one HTTP PUT to the given address and returns whether the status code
 * was in the 2xx range; network failures throw instead.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace NORLANIA.Troubleshooter.Services
{
    public class BlobUploader
    {
        private readonly HttpClient httpClient;

        public BlobUploader(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<bool> UploadBlobAsync(byte[] blobData, string blobUrl)
        {
            using var response = await this.httpClient.PutAsync(blobUrl, new ByteArrayContent(blobData));
            return response.IsSuccessStatusCode;
        }
    }
}
