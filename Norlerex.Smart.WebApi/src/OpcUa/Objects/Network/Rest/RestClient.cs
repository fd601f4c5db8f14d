/*
 * Wraps an injected HTTP client and its handler as an OPC array item that sends REST requests and
 * returns the status together with the body. A client cannot send until Configure has run.
 * Configure sets certificate handling, decompression and TLS on the handler, then the base
 * address, timeout and authorization headers on the client, and only then marks the instance
 * configured. Every request method checks that flag first, sends through the shared client, and
 * turns the response into a result object without throwing on non-success status codes. Headers
 * and proxy can be changed afterwards, and Dispose releases both handler and client.
 */
using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.Smart.WebApi.Infrastructure.Exceptions.Configuration;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.Events;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.Rest.HttpResult;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Folder;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Rest
{
    public class RestClient : IDisposable, IOpcArrayItem
    {
        /// <summary>
        /// Certificate, TLS, decompression and proxy settings are written here rather than on
        /// Client, and Dispose releases it along with Client.
        /// </summary>
        private HttpClientHandler Handler;
        private IHttpClient Client;

        private string UserName;
        private string Password;
        private string ApiToken;
        /// <summary>
        /// Set only at the end of Configure, and every request method throws
        /// MissingConfigurationException while it is false.
        /// </summary>
        private bool IsConfigured;

        public int Id { get; private set; }
        /// <summary>
        /// Truncates the client's Timeout to whole milliseconds, so after Configure with 30000 it
        /// reads back 30000.
        /// </summary>
        public int ConnectionTimeoutInMilliseconds => (int)Client.Timeout.TotalMilliseconds;
        /// <summary>
        /// Each header becomes one string with its values joined by "; ", so a header Accept with
        /// values a and b reads "Accept: a; b".
        /// </summary>
        [OpcAutoUpdate]
        public string[] DefaultRequestHeaders => Client.DefaultRequestHeaders
                                                           .Select(x => x.Key + ": " + string.Join("; ", x.Value))
                                                           .ToArray();
        /// <summary>
        /// Parsed as relative or absolute, so a string without a scheme is accepted instead of
        /// throwing, and the getter yields null while no address is set.
        /// </summary>
        public string BaseAddress { get => Client.BaseAddress?.ToString(); set { Client.BaseAddress = new Uri(value, UriKind.RelativeOrAbsolute); } }
        public long MaxResponseContentBufferSize { get => Client.MaxResponseContentBufferSize; set { Client.MaxResponseContentBufferSize = value; } }

        /// <summary>
        /// Used for every string body sent by Post, Patch and Put, and Configure overwrites it only
        /// with a non-empty value.
        /// </summary>
        public string ContentType { get; set; } = "application/json";

        private bool Disposed;

        /// <summary>
        /// Leaves Handler, Client and Id unset, and Dispose tolerates that through its null checks.
        /// </summary>
        public RestClient()
        {
        }

        public RestClient(HttpClientHandler handler, IHttpClient httpClient, int clientId)
        {
            SetHandlerClientAndId(handler, httpClient, clientId);
        }

        /// <summary>
        /// Does the same as the three-argument setup followed by Configure, so the instance is
        /// ready for requests once construction returns.
        /// </summary>
        public RestClient(HttpClientHandler handler, IHttpClient httpClient, string hostAddress, int hostPort, int connectionTimeoutInMilliseconds, SslProtocols tlsVersion, string userName, string password, string apiToken, bool acceptSelfSignedCertificates, DecompressionMethods compression, string contentType, int clientId)
        {
            SetHandlerClientAndId(handler, httpClient, clientId);
            Configure(hostAddress, hostPort, connectionTimeoutInMilliseconds, tlsVersion, userName, password, apiToken, acceptSelfSignedCertificates, compression, contentType);
        }

        private void SetHandlerClientAndId(HttpClientHandler handler, IHttpClient httpClient, int clientId)
        {
            Handler = handler;
            Client = httpClient;
            Id = clientId;
        }

        public void Configure(string hostAddress, int hostPort, int connectionTimeoutInMilliseconds, SslProtocols tlsVersion, string userName, string password, string apiToken, bool acceptSelfSignedCertificates, DecompressionMethods compression, string contentType)
        {
            // Checked before any field changes, so a zero or negative timeout leaves the client
            // untouched.
            if (connectionTimeoutInMilliseconds <= 0) throw new ArgumentException("ConnectionTimeoutInMilliseconds must be greater than 0.");
            if (!string.IsNullOrEmpty(contentType)) ContentType = contentType;

            // Stored before AddAuthorization runs, because that step reads these fields to build
            // the headers.
            ApiToken = apiToken;
            Password = password;
            UserName = userName;

            // HttpClientHandler refuses property changes once it has started sending, so Configure
            // has to run before the first request.
            ConfigureHttpClientHandler(acceptSelfSignedCertificates, compression, tlsVersion);

            // The port follows a colon after hostAddress exactly as given, with no scheme or
            // separator added.
            BaseAddress = $"{hostAddress}:{hostPort}";
            // Built from milliseconds only, so 2500 gives a timeout of 2.5 seconds.
            Client.Timeout = new TimeSpan(days: 0, hours: 0, minutes: 0, seconds: 0, milliseconds: connectionTimeoutInMilliseconds);
            AddAuthorization();

            // Set last, so a throw in any earlier step leaves the instance unconfigured.
            IsConfigured = true;
        }

        private void ConfigureHttpClientHandler(
            bool acceptSelfSignedCertificates,
            DecompressionMethods compression,
            SslProtocols tlsVersion)
        {
            HandleAcceptSelfSignedCertificates(acceptSelfSignedCertificates);
            Handler.AutomaticDecompression = compression;
            Handler.SslProtocols = tlsVersion;
        }

        private void HandleAcceptSelfSignedCertificates(bool acceptSelfSignedCertificates)
        {
            if (acceptSelfSignedCertificates)
            {
                // Accepts a certificate when there are no policy errors, or when the only error is
                // a chain error and every chain status is NoError or UntrustedRoot. Any other
                // combination, such as a name mismatch alongside chain errors, still fails. When
                // the flag is false, the handler's existing callback is left as it is.
                Handler.ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, cetChain, policyErrors) =>
                    policyErrors == SslPolicyErrors.None
                    || (policyErrors == SslPolicyErrors.RemoteCertificateChainErrors
                        && cetChain != null
                        && cetChain.ChainStatus.All(status => status.Status == X509ChainStatusFlags.NoError
                                                              || status.Status == X509ChainStatusFlags.UntrustedRoot));
            }
        }

        private void AddAuthorization()
        {
            // Basic credentials and the API key are independent, so either header, both or neither
            // may end up set.
            AddBasicAuthorization();
            AddApiTokenAuthorization();
        }

        private void AddApiTokenAuthorization()
        {
            if (!string.IsNullOrEmpty(ApiToken))
            {
                // Sent as an X-API-Key header on every request, and an empty or null token adds
                // nothing.
                Client.DefaultRequestHeaders.Add("X-API-Key", ApiToken);
            }
        }

        private void AddBasicAuthorization()
        {
            // Both user name and password must be non-empty, and with only one of them no
            // Authorization header is set.
            if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password)) return;

            // Encodes "user:password" as ASCII and Base64-encodes the bytes into the Basic scheme
            // value.
            var byteArray = System.Text.Encoding.ASCII.GetBytes(UserName + ":" + Password);
            Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
        }

        public void AddHeaderField(string fieldName, string value)
        {
            // Goes into the default headers, so the field is sent with every later request and
            // appears in DefaultRequestHeaders.
            Client.DefaultRequestHeaders.Add(fieldName, value);
        }

        public bool RemoveHeaderField(string fieldName)
        {
            // Returns false when no field of that name exists.
            return Client.DefaultRequestHeaders.Remove(fieldName);
        }

        public void SetProxy(
            string host,
            int port,
            bool bypassProxyOnLocal,
            bool useDefaultCredentials,
            string userName,
            string password,
            string domain)
        {
            WebProxy myProxy = new(host, port)
            {
                BypassProxyOnLocal = bypassProxyOnLocal,
                UseDefaultCredentials = useDefaultCredentials,
            };

            // Credentials are attached only when a user name is given, and password and domain are
            // passed through as they are.
            if (!string.IsNullOrEmpty(userName))
            {
                myProxy.Credentials = new NetworkCredential(userName, password, domain);
            }

            // Replaces any earlier proxy, and RemoveProxy sets it back to null.
            Handler.Proxy = myProxy;
        }

        public void RemoveProxy()
        {
            Handler.Proxy = null;
        }

        /// <summary>
        /// The body is read as text whatever the status, and Success mirrors IsSuccessStatusCode,
        /// so a 404 gives Success false with the error body in Content rather than an exception.
        /// </summary>
        private static async Task<HttpResultWithStringContent> HttpResultWithStringContent(HttpResponseMessage response)
        {
            HttpResultWithStringContent httpResult = new();
            httpResult.Content = await response.Content.ReadAsStringAsync();
            httpResult.StatusCode = response.StatusCode;
            httpResult.Success = response.IsSuccessStatusCode;

            return httpResult;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Disposed makes repeated calls a no-op, and the disposing-false path only sets the
            // flag.
            if (!Disposed)
            {
                if (disposing)
                {
                    Handler?.Dispose();
                    Client?.Dispose();
                }
                Disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public async Task<HttpResultWithStringContent> Get(string requestUri)
        {
            // Throws before sending when Configure has not run, and requestUri may be absolute or
            // relative.
            CheckIfIsConfigured();
            HttpResponseMessage response = await Client.GetAsync(new Uri(requestUri, UriKind.RelativeOrAbsolute));

            return await HttpResultWithStringContent(response);
        }

        public async Task<HttpResultWithStringContent> Delete(string requestUri)
        {
            CheckIfIsConfigured();
            HttpResponseMessage response = await Client.DeleteAsync(new Uri(requestUri, UriKind.RelativeOrAbsolute));

            return await HttpResultWithStringContent(response);
        }

        public async Task<HttpResultWithStringContent> Post(string requestUri, string content)
        {
            CheckIfIsConfigured();
            // The body is sent UTF-8 encoded with the current ContentType, which is
            // application/json unless Configure or the setter changed it, and Patch and Put build
            // theirs the same way.
            var response = await Client.PostAsync(new Uri(requestUri, UriKind.RelativeOrAbsolute), new StringContent(content, System.Text.Encoding.UTF8, ContentType));

            return await HttpResultWithStringContent(response);
        }

        public async Task<HttpResultWithStringContent> Patch(string requestUri, string content)
        {
            CheckIfIsConfigured();
            var response = await Client.PatchAsync(new Uri(requestUri, UriKind.RelativeOrAbsolute), new StringContent(content, System.Text.Encoding.UTF8, ContentType));

            return await HttpResultWithStringContent(response);
        }

        public async Task<HttpResultWithStringContent> Put(string requestUri, string content)
        {
            CheckIfIsConfigured();
            var response = await Client.PutAsync(new Uri(requestUri, UriKind.RelativeOrAbsolute), new StringContent(content, System.Text.Encoding.UTF8, ContentType));

            return await HttpResultWithStringContent(response);
        }

        public async Task<HttpResultWithByteArrayContent> FileDownload(string requestUri)
        {
            CheckIfIsConfigured();
            HttpResultWithByteArrayContent httpResult = new();
            HttpResponseMessage response = await Client.GetAsync(new Uri(requestUri, UriKind.RelativeOrAbsolute));
            // Reads the whole body into memory as bytes whatever the status, and ContentLength
            // then reports its size.
            httpResult.Content = await response.Content.ReadAsByteArrayAsync();
            httpResult.StatusCode = response.StatusCode;
            httpResult.Success = response.IsSuccessStatusCode;

            return httpResult;
        }

        public async Task<HttpResultWithStringContent> FileUpload(string requestUri, byte[] content)
        {
            CheckIfIsConfigured();
            // Posts the raw bytes with no content type set on the body, unlike Post, which uses
            // ContentType.
            var response = await Client.PostAsync(new Uri(requestUri, UriKind.RelativeOrAbsolute), new ByteArrayContent(content));

            return await HttpResultWithStringContent(response);
        }

        private void CheckIfIsConfigured()
        {
            if (!IsConfigured) throw new MissingConfigurationException("REST client is not configured. Please call 'Configure' method before using any other method.");
        }
    }
}
