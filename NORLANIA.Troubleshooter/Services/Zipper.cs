/*
 * Packs every result item into an in-memory ZIP as a text entry under a folder named for its tool.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using NORLANIA.Troubleshooter.Troubleshooters;

namespace NORLANIA.Troubleshooter.Services
{
    public class Zipper
    {
        public async Task<byte[]> GetBytesForZippedFilesAsync(List<(string toolName, TroubleShootResult result)> results)
        {
            using var stream = new MemoryStream();
            using var archive = new ZipArchive(stream, ZipArchiveMode.Create);

            foreach (var (toolName, result) in results)
            {
                foreach (var (name, content) in result.ResultItems)
                {
                    var entryName= $"{toolName}/{name}";
                    var fileEntry = archive.CreateEntry(entryName);
                    using var entryStream = fileEntry.Open();
                    // Disposing the writer flushes and closes the entry; Create mode needs that
                    // before the next entry opens.
                    using var streamWriter = new StreamWriter(entryStream);
                    await streamWriter.WriteAsync(content);
                }
            }

            // Disposing the archive writes its central directory; without that before ToArray the
            // bytes are not a valid ZIP.
            archive.Dispose();
            return stream.ToArray();
        }
    }
}
