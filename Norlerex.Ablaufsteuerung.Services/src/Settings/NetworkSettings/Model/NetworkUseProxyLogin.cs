/*
 * Active comes first here, so Active is 0 and the default value.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.NetworkSettings.Model
{
    using System.Runtime.Serialization;

    public enum NetworkUseProxyLogin
    {
        [EnumMember(Value = "active")] Active,

        [EnumMember(Value = "inactive")] Inactive
    }
}
