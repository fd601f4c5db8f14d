using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;

namespace Norlerex.Smart.Website.Areas.Settings.General.General;

public static class DeviceNameConstants
{
    /// <summary>The same limit the general settings model holds.</summary>
    public const int MaxDeviceNameLength = GeneralSetting.MaxLengthDeviceName;
}
