/*
 * Provider choice written as ast12 or extern; Ast12 is 0 and the default.
 */
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings.Model
{
    public enum UserAdminProvider
    {
        [EnumMember(Value = "ast12")]
        Ast12,

        [EnumMember(Value = "extern")]
        Extern
    }
}
