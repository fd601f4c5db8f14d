/*
 * Holds fixed sizes for keys, write requests and licence parts as integer constants.
 */
namespace Norlerex.License.Model.EzmAlgorithm;

public static class AllocationSizes
{
    public const int SizeOfKey = 45;
    public const int SizeWriteRequest = 63;
    public const int LicensePartsCount = 5;
    public const int LicensePartLength = 8;
}
