// Stand-in for the Alphacloud.MessagePack.HttpFormatter package (not served): the two called
// extensions, handing on to MessagePack 2.5.307 with the contractless resolver.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MessagePack;
using MessagePack.Resolvers;

namespace Alphacloud.MessagePack.HttpFormatter
{
    public static class HttpClientMsgPackExtensions
    {
        public const string MediaType = "application/x-msgpack";

        private static MessagePackSerializerOptions Options => ContractlessStandardResolver.Options;

        public static Task<HttpResponseMessage> PostAsMsgPackAsync<T>(this HttpClient client, Uri requestUri, T value)
        {
            var content = new ByteArrayContent(MessagePackSerializer.Serialize(value?.GetType() ?? typeof(T), value, Options));
            content.Headers.ContentType = new MediaTypeHeaderValue(MediaType);
            return client.PostAsync(requestUri, content);
        }

        public static async Task<T> ReadMsgPackAsAsync<T>(this HttpContent content)
        {
            var stream = await content.ReadAsStreamAsync().ConfigureAwait(false);
            return await MessagePackSerializer.DeserializeAsync<T>(stream, Options).ConfigureAwait(false);
        }
    }
}
