/*
 * Authentication mode plus its credentials: a username and password pair for ByCredentials, or a
 * Base64-encoded certificate with its password for ByCertificate; ToString masks the password.
 */
namespace Norlerex.Domain.OpcUa.Server.Model
{
    public class OpcUaServerSecuritySettingsAuthentication
    {
        public AuthenticationMode AuthenticationMode { get; set; }
        public UserCredential ProcedureUserCredential { get; set; } = new UserCredential();
        public string UserCertificate { get; set; }
        public string UserCertificatePassword { get; set; }

        public override string ToString()
        {
            return $"AuthenticationMode: {AuthenticationMode}; UserCertificatePassword: ***;";
        }
    }
}
