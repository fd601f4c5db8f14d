/*
 * Three authentication options: anonymous, credential-based, or certificate-based.
 */
namespace Norlerex.Domain.OpcUa.Server.Model
{
    public enum AuthenticationMode
    {
        Anonymous,
        ByCredentials,
        ByCertificate
    }
}
