// net48 only: members of newer frameworks that the library calls.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Core.Base
{
    internal static class Net48Polyfills
    {
        public static Task<HttpResponseMessage> PatchAsync(this HttpClient client, Uri requestUri, HttpContent content) =>
            client.PatchAsync(requestUri, content, CancellationToken.None);

        public static Task<HttpResponseMessage> PatchAsync(this HttpClient client, Uri requestUri, HttpContent content, CancellationToken cancellationToken) =>
            client.SendAsync(new HttpRequestMessage(new HttpMethod("PATCH"), requestUri) { Content = content }, cancellationToken);

        public static void Write(this Stream stream, byte[] buffer) => stream.Write(buffer, 0, buffer.Length);
    }
}
