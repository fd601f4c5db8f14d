/*
 * Validates a licence or its shutoff state and returns an explanatory text through an out
 * parameter.
 */
using Norlerex.License.Model;

namespace Norlerex.License.Core.Services.Licence
{
    public interface ILicenceValidator
    {        
        bool IsValid(AppLicence appLicence, out string informationText);
        bool IsValidShutoff(AppLicence appLicence, out string informationText);
    }
}
