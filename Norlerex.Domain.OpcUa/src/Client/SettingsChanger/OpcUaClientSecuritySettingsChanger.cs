/*
 * Applies server security settings to the OpcClient inside an IOpcUaClient. The endpoint policy
 * comes from the general security mode and algorithm, and the user identity is cleared before the
 * authentication mode is checked. At most one of the two handlers sets an identity, since each
 * returns unless the mode is its own. A certificate identity is loaded from a Base64 string with
 * its password.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Norlerex.Domain.OpcUa.Server.Model;
using Opc.UaFx;
using Opc.UaFx.Client;

namespace Norlerex.Domain.OpcUa.Client.SettingsChanger
{
    public class OpcUaClientSecuritySettingsChanger
    {
        public virtual void ChangeSecuritySettingsInternal(
            OpcUaServerSecuritySettings securitySettings,
            IOpcUaClient client)
        {
            client.Client.Security.EndpointPolicy = new OpcSecurityPolicy(
                securitySettings.General.SecurityMode,
                securitySettings.General.SecurityAlgorithm);
            // Clearing the identity first means that a mode other than credentials or certificate
            // leaves no identity from earlier settings on the client.
            client.Client.Security.UserIdentity = null;
            client.Client.CertificateStores.AutoCreateCertificate = true;
            client.Client.Security.VerifyServersCertificateDomains = false;
            client.Client.Security.AutoAcceptUntrustedCertificates = true;
            HandleAuthenticationByUser(
                securitySettings,
                client);
            HandleAuthenticationByCertificate(
                securitySettings,
                client);
        }

        private static void HandleAuthenticationByUser(
            OpcUaServerSecuritySettings securitySettings,
            IOpcUaClient client)
        {
            if (securitySettings.Authentication.AuthenticationMode !=
                Server.Model.AuthenticationMode.ByCredentials)
            {
                return;
            }

            client.Client.Security.UserIdentity = new OpcClientIdentity(
                securitySettings.Authentication.ProcedureUserCredential.Username,
                securitySettings.Authentication.ProcedureUserCredential.Password);
        }

        private static void HandleAuthenticationByCertificate(
            OpcUaServerSecuritySettings securitySettings,
            IOpcUaClient client)
        {
            if (securitySettings.Authentication.AuthenticationMode !=
                Server.Model.AuthenticationMode.ByCertificate)
            {
                return;
            }

            client.Client.Security.UserIdentity =
                new OpcCertificateIdentity(
                    LoadCertificateFrom(
                        securitySettings.Authentication.UserCertificate,
                        securitySettings.Authentication.UserCertificatePassword));
        }

        private static X509Certificate2 LoadCertificateFrom(
            string certificateString,
            string password)
        {
            // A new GUID in the name gives every call its own temporary file path.
            string filePath = Path.Combine(
                Path.GetTempPath(),
                "Norlerex.Connect.WebApi.OpcUa-" + Guid.NewGuid());

            try
            {
                // Invalid Base64 throws FormatException here before any file is written.
                File.WriteAllBytes(
                    filePath,
                    Convert.FromBase64String(certificateString));

                return
                    new X509Certificate2(
                        filePath,
                        password);
            }
            finally
            {
                // Runs whether or not loading succeeds, so the certificate file never stays in the
                // temp folder; File.Delete does not throw when the file does not exist.
                File.Delete(filePath);
            }
        }
    }
}
