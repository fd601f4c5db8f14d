// net48 polyfill: SocketsHttpHandler, SslClientAuthenticationOptions and HttpClient.Send exist from
// .NET 5 on; here they hand on to HttpClientHandler and SendAsync.
using System.Net.Security;
using System.Security.Authentication;

namespace System.Net.Security
{
    internal sealed class SslClientAuthenticationOptions
    {
        public SslProtocols EnabledSslProtocols { get; set; }
        public RemoteCertificateValidationCallback RemoteCertificateValidationCallback { get; set; }
    }
}

namespace System.Net.Http
{
    internal sealed class SocketsHttpHandler : HttpClientHandler
    {
        public SslClientAuthenticationOptions SslOptions
        {
            set
            {
                SslProtocols = value.EnabledSslProtocols;
                ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) =>
                    value.RemoteCertificateValidationCallback(request, certificate, chain, errors);
            }
        }
    }

    internal static class HttpClientPolyfill
    {
        public static HttpResponseMessage Send(this HttpClient client, HttpRequestMessage request)
        {
            return client.SendAsync(request).GetAwaiter().GetResult();
        }
    }
}
