/*
 * Reports in-house status by creating a new CertificateCheck on every call and returning its
 * IsValid result.
 */
namespace Norlerex.DCON.Server.Infrastructure
{
    using Norlerex.License.Core.Services.Activation;

    internal class InHouseCheck
    {
        public bool IsInHouse()
        {
            var certificateCheck = new CertificateCheck();
            return certificateCheck.IsValid();
        }
    }
}
