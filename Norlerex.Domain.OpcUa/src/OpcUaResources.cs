using Norlerex.Core.Base;

namespace Norlerex.Domain.OpcUa
{
    /// <summary>
    /// Diese Klasse ist dafür verantwortlich, die Ressourcen (Eingebettete Dateien) in dieser Assembly auszulesen
    /// </summary>
    public static class OpcUaResources
    {
        private const string ResourceFolder = "Norlerex.Domain.OpcUa.Resources.";

        /// <summary>
        /// Read on every access, so each call yields a new array; the name must match the embedded
        /// resource path exactly or the lookup fails.
        /// </summary>
        public static byte[] OpcUaFxLicense => ResourceReader.GetBytes(ResourceFolder + "Opc.UaFx.lic", typeof(OpcUaResources).Assembly);
    }
}
