/*
 * Wraps the static OS platform check in a virtual method so a subclass can substitute the answer.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.Pks.WebApi.Infrastructure.OperatingSystem.RuntimeInfo;

public class RuntimeInformationTestable
{
    public virtual bool IsOsPlatform(OSPlatform osPlatform)
    {
        return global::System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(osPlatform);
    }
}
