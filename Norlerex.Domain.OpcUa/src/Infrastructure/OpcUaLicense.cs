/*
 * Reads the embedded license resource bytes as text and assigns them as the process-wide Opc.UaFx
 * license key.
 */
using System.IO;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.Infrastructure
{
    public static class OpcUaLicense
    {
        public static void SetLicense()
        {
            using var reader = new StreamReader(new MemoryStream(OpcUaResources.OpcUaFxLicense));
            Licenser.LicenseKey = reader.ReadToEnd();
        }
    }
}
