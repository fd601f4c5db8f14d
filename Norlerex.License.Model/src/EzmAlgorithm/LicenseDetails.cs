/*
 * Plain holder for what a decoded licence key yields; the V1 algorithm's GetLicenseDetails sets
 * every property except IsV1License.
 */
using System;

namespace Norlerex.License.Model.EzmAlgorithm
{
    public class LicenseDetails
    {
        public string HardwareId { get; set; }
        public int LicenseNumber { get; set; }
        public DateTime ExpirationDate { get; set; }
        public AppLicencePattern LicensePattern { get; set; }
        public AppHardwareType HardwareType { get; set; }
        public AppLicenseKeyType KeyType { get; set; }
        public bool IsV1License { get; set; }
    }
}
