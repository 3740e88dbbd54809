/*
 * Streams an HTTP response body to a file and reports progress after each chunk it writes. The
 * constructor only stores the client, url and destination path, so subscribe to ProgressChanged
 * before awaiting StartDownload. StartDownload copies the body in 8192-byte chunks and raises the
 * event once per chunk.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// Downloads a url to a file with the given HttpClient, raising ProgressChanged as the bytes
    /// come in (the total size and percentage are null when the server sends no length).
    /// </summary>
    public class HttpClientDownloadWithProgress
    {
        /// <summary>
        /// totalFileSize is null when the response has no Content-Length. progressPercentage is
        /// null then, and also when that length is 0.
        /// </summary>
        public delegate void ProgressChangedHandler(long? totalFileSize, long totalBytesDownloaded, double? progressPercentage);

        readonly HttpClient _httpClient;
        readonly string _downloadUrl;
        readonly string _destinationFilePath;

        public event ProgressChangedHandler ProgressChanged;

        public HttpClientDownloadWithProgress(HttpClient httpClient, string downloadUrl, string destinationFilePath)
        {
            _httpClient = httpClient;
            _downloadUrl = downloadUrl;
            _destinationFilePath = destinationFilePath;
        }

        public async Task StartDownload()
        {
            // ResponseHeadersRead returns as soon as the headers arrive, so the body is read as a
            // stream as it comes in rather than buffered whole first.
            using (var response = await _httpClient.GetAsync(_downloadUrl, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
            {
                // A non-success status throws here, before the destination file is created or
                // truncated.
                response.EnsureSuccessStatusCode();
                long? totalBytes = response.Content.Headers.ContentLength;
                using (var source = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (var target = new FileStream(_destinationFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true))
                {
                    var buffer = new byte[8192];
                    long totalRead = 0;
                    int read;
                    while ((read = await source.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                    {
                        await target.WriteAsync(buffer, 0, read).ConfigureAwait(false);
                        totalRead += read;
                        // For example, 4096 bytes read of 16384 gives 25. The value is rounded to
                        // two decimals, and a zero length gives null instead of infinity.
                        ProgressChanged?.Invoke(totalBytes, totalRead, totalBytes.HasValue && totalBytes.Value > 0 ? Math.Round(100.0 * totalRead / totalBytes.Value, 2) : null);
                    }
                }
            }
        }
    }
}
