/*
 * Rebuilds the server's security configuration from a settings object on every call. It first
 * replaces the endpoint policies with one policy, empties the user-name and certificate ACLs and
 * re-enables anonymous access. The chosen authentication mode then adds its entry and switches
 * anonymous access off, and finally the server certificate is set or cleared. Because each call
 * starts from cleared ACLs, entries from an earlier call do not carry over. Certificates arrive as
 * Base64 strings and are loaded through a temporary file.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Norlerex.Domain.OpcUa.Server.Model;
using Opc.UaFx;
using Opc.UaFx.Server;

namespace Norlerex.Domain.OpcUa.Server.SettingsChanger
{
    public class OpcUaSecuritySettingsChanger
    {
        public virtual void ChangeSecuritySettingsInternal(OpcUaServerSecuritySettings securitySettings, IOpcServer opcServer)
        {
            // Clearing before adding leaves exactly one endpoint policy, built from the configured
            // mode and algorithm.
            opcServer.Server.Security.EndpointPolicies.Clear();
            opcServer.Server.Security.EndpointPolicies.Add(new OpcSecurityPolicy(securitySettings.General.SecurityMode, securitySettings.General.SecurityAlgorithm));

            UnRegisterAllUsers(opcServer);
            UnRegisterAllCertificates(opcServer);

            // Anonymous access is the default here; only the ByCredentials and ByCertificate
            // handlers below turn it off, so any other mode leaves it enabled.
            opcServer.Server.Security.AnonymousAcl.IsEnabled = true;
            HandleAuthenticationByUser(securitySettings, opcServer);
            HandleAuthenticationByCertificate(securitySettings, opcServer);
            // If loading the user certificate throws, this step and the untrusted-certificate flag
            // are never reached.
            HandleGeneralServerCertificate(securitySettings, opcServer);
            opcServer.Server.Security.AutoAcceptUntrustedCertificates = securitySettings.General.AutoAcceptUntrustedCertificates;
        }

        private static void HandleGeneralServerCertificate(OpcUaServerSecuritySettings securitySettings, IOpcServer opcServer)
        {
            // A null or empty string takes the else branch.
            if (!string.IsNullOrEmpty(securitySettings.General.ServerCertificate))
            {
                var serverCertificate = LoadCertificateFrom(securitySettings.General.ServerCertificate, securitySettings.General.ServerCertificatePassword);
                opcServer.Server.Certificate = serverCertificate;
                // The Contains check keeps the same certificate from being added again when
                // settings are reapplied.
                if (!opcServer.Server.CertificateStores.ApplicationStore.Contains(serverCertificate))
                {
                    opcServer.Server.CertificateStores.ApplicationStore.Add(serverCertificate);
                }

                // Automatic certificate creation stays off while a configured certificate is in
                // use; the else branch turns it back on.
                opcServer.Server.CertificateStores.AutoCreateCertificate = false;
            }
            else
            {
                // Without a configured certificate, the server certificate and application store
                // are emptied, so a certificate from an earlier call does not remain.
                opcServer.Server.Certificate = null;
                opcServer.Server.CertificateStores.ApplicationStore.Clear();
                opcServer.Server.CertificateStores.AutoCreateCertificate = true;
            }
        }

        private static void HandleAuthenticationByCertificate(OpcUaServerSecuritySettings securitySettings, IOpcServer opcServer)
        {
            // Only the certificate mode adds an ACL entry; an unreadable or invalid Base64
            // certificate throws here, after anonymous access is switched off, so no client is
            // admitted until a certificate loads.
            if (securitySettings.Authentication.AuthenticationMode != AuthenticationMode.ByCertificate) return;
            var opcCertificateAcl = opcServer.Server.Security.CertificateAcl;
            opcServer.Server.Security.AnonymousAcl.IsEnabled = false;

            // Add validation entry
            opcCertificateAcl.AddEntry(LoadCertificateFrom(securitySettings.Authentication.UserCertificate, securitySettings.Authentication.UserCertificatePassword));
            opcCertificateAcl.IsEnabled = true;
        }

        private static void HandleAuthenticationByUser(OpcUaServerSecuritySettings securitySettings, IOpcServer opcServer)
        {
            // ByCredentials adds one username and password entry, enables the user-name ACL and
            // disables anonymous access; UnRegisterAllUsers emptied the ACL beforehand, so this is
            // its only entry.
            if (securitySettings.Authentication.AuthenticationMode != AuthenticationMode.ByCredentials) return;
            var userNameAcl = opcServer.Server.Security.UserNameAcl;
            userNameAcl.AddEntry(securitySettings.Authentication.ProcedureUserCredential.Username, securitySettings.Authentication.ProcedureUserCredential.Password);
            userNameAcl.IsEnabled = true;
            opcServer.Server.Security.AnonymousAcl.IsEnabled = false;
        }

        #region Helper Methoden

        private static X509Certificate2 LoadCertificateFrom(string certificateString, string password)
        {
            // The GUID gives each call its own file name in the temp folder.
            var tempFilePath = Path.Combine(Path.GetTempPath(), "Norlerex.Connect.WebApi.OpcUa-" + Guid.NewGuid());
            try
            {
                File.WriteAllBytes(tempFilePath, Convert.FromBase64String(certificateString));
                return new X509Certificate2(tempFilePath, password);
            }
            finally
            {
                // Runs whether loading succeeds or throws; File.Delete does nothing if the write
                // never created the file.
                File.Delete(tempFilePath);
            }
        }

        private static void UnRegisterAllCertificates(IOpcServer opcServer)
        {
            // Snapshot into an array, so removing entries does not alter the collection being
            // enumerated.
            var entries = opcServer.Server.Security.CertificateAcl.Entries.ToArray();
            foreach (var entry in entries)
            {
                opcServer.Server.Security.CertificateAcl.RemoveEntry(entry);
            }
        }

        private static void UnRegisterAllUsers(IOpcServer opcServer)
        {
            // Same snapshot pattern as for the certificate ACL, so every username entry is
            // removed.
            var entries = opcServer.Server.Security.UserNameAcl.Entries.ToArray();
            foreach (var entry in entries)
            {
                opcServer.Server.Security.UserNameAcl.RemoveEntry(entry);
            }
        }

        #endregion
    }
}
