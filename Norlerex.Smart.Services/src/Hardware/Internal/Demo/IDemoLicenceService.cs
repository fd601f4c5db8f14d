/*
 * Contract to read the demo licence information and to reset it.
 */
using System.Threading.Tasks;

namespace Norlerex.Smart.Services.Hardware.Internal.Demo;

public interface IDemoLicenceService
{
    Task<DemoLicence> GetLicenceInformation();
    Task Reset();
}
