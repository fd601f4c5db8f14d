/*
 * Four acknowledge levels written in lower case; Anonymous is 0 and the default. The numbers
 * follow declaration order, so comparing them compares position in this list.
 */
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.InternalLogicSettings.Model
{
    public enum InternalLogicAcknowledge
    {
        [EnumMember(Value = "anonymous")]
        Anonymous,

        [EnumMember(Value = "operator")]
        Operator,

        [EnumMember(Value = "supervisor")]
        Supervisor,

        [EnumMember(Value = "expert")]
        Expert
    }
}
