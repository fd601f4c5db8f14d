namespace Norlerex.License.Model.EzmAlgorithm;

/// <summary>
/// These values equal AppHardwareType.Hdd and AppHardwareType.Mac; keep both sets in step if either
/// changes.
/// </summary>
public static class HardwareId
{
    /// <summary>
    /// To be used in APIs calls instead of actual HardwareId
    /// </summary>
    public const int HardwareIdforWindowsSoftware = 1;

    /// <summary>
    /// To be used in APIs calls instead of actual HardwareId
    /// </summary>
    public const int HardwareIdforLinuxSoftware = 5;
}
