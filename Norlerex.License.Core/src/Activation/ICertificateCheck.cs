/*
 * Contract for a single argument-free validity check, implemented by CertificateCheck.
 */
namespace Norlerex.License.Core.Services.Activation
{
    public interface ICertificateCheck
    {
        bool IsValid();
    }
}
