/*
 * Probes a licence server over HTTPS and reports true only when a GET to Url completes within two
 * seconds with a success status and the server presents a certificate whose thumbprint equals a
 * fixed value. Url defaults to the address set in the constructor and can be replaced before
 * IsValid is called. Any failure, whether a rejected certificate, a timeout or a non-success
 * status, surfaces as an exception that IsValid turns into false.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace Norlerex.License.Core.Services.Activation
{
    public class CertificateCheck : ICertificateCheck
    {
        private const string RequiredThumbPrint = "6332E2794667FE0F96C417715CEBB0541C54B604";
        private const int TimeOutInMilliseconds = 2000;

        /// <summary>
        /// Read on every IsValid call, so a new value applies from the next check on.
        /// </summary>
        public Uri Url { get; set; }

        public CertificateCheck()
        {
            Url = new Uri("https://licence-server.example:44301", UriKind.Absolute);
        }

        public bool IsValid()
        {
            try
            {
                var handler = new SocketsHttpHandler
                {
                    SslOptions = new SslClientAuthenticationOptions
                    {
                        EnabledSslProtocols = SslProtocols.Tls11 | SslProtocols.Tls12 | SslProtocols.Tls13,
                        RemoteCertificateValidationCallback = ServerCertificateValidationCallback
                    }
                };
                using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromMilliseconds(TimeOutInMilliseconds) })
                using (var request = new HttpRequestMessage(HttpMethod.Get, Url))
                using (var response = client.Send(request))
                {
                    response.EnsureSuccessStatusCode();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Compares the thumbprint as an exact, case-sensitive string. A null certificate makes the
        /// cast throw, and IsValid's catch then returns false.
        /// </summary>
        private static bool ServerCertificateValidationCallback(
            object sender,
            X509Certificate? certificate,
            X509Chain? chain,
            SslPolicyErrors sslPolicyErrors)
        {
            var thumbPrint = ((X509Certificate2)certificate).Thumbprint;

            if (thumbPrint != RequiredThumbPrint)
            {
                return false;
            }

            return true;
        }
    }
}
