/*
 * Endpoint security options: the security mode and algorithm become the server's only endpoint
 * policy. ServerCertificate holds a Base64-encoded certificate file, and an empty value lets the
 * server create its own. ToString masks the password.
 */
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.Server.Model
{
    public class OpcUaServerSecuritySettingsGeneral
    {
        public string ServerCertificate { get; set; }
        public string ServerCertificatePassword { get; set; }
        public bool AutoAcceptUntrustedCertificates { get; set; }
        public OpcSecurityMode SecurityMode { get; set; }
        public OpcSecurityAlgorithm SecurityAlgorithm { get; set; }

        public override string ToString()
        {
            return $"ServerCertificatePassword: ***; AutoAcceptUntrustedCertificates: {AutoAcceptUntrustedCertificates};" +
                   $"SecurityMode: {SecurityMode}; SecurityAlgorithm: {SecurityAlgorithm};";
        }
    }
}
