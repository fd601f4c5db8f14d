/*
 * Instance wrapper over RuntimeInformation.IsOSPlatform, made virtual so a subclass can override
 * the platform answer.
 */
using System.Runtime.InteropServices;

namespace Norlerex.Smart.WebApi.Infrastructure.OperatingSystem.RuntimeInfo;

public class RuntimeInformationTestable
{
    public virtual bool IsOsPlatform(OSPlatform osPlatform) =>
        System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(osPlatform);
}
