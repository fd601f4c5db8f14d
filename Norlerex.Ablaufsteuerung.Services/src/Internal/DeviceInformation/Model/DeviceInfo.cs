/*
 * Holds the device description that the device information call returns. The parameterless
 * constructor and settable properties let it be filled property by property.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeviceInformation.Model
{
    public sealed class DeviceInfo
    {
        public HostType Identification { get; set; }
        public string SoftwareVersion { get; set; }
        public string ApplicationId { get; set; }
        public string ApplicationCategory { get; set; }
        public ScrewdriverType ScrewDriverType { get; set; }
        public bool IsDeviceLockedByFieldbus { get; set; }

        public DeviceInfo() { }

        /// <summary>
        /// IsDeviceLockedByFieldbus is not set here and keeps its default of false.
        /// </summary>
        public DeviceInfo(HostType identification, string applicationId, string applicationCategory, string softwareVersion, ScrewdriverType screwDriverType)
        {
            Identification = identification;
            ApplicationId = applicationId;
            ApplicationCategory = applicationCategory;
            SoftwareVersion = softwareVersion;
            ScrewDriverType = screwDriverType;
        }
    }
}
