/*
 * Whether part unlocking is enabled and which minimum user group may unlock a part on failure,
 * serialized with MessagePack keys.
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using MessagePack;

namespace Norlerex.Pks.Services.Hardware.Sequences.Model
{
    [MessagePackObject]
    public class PartUnlockingBehaviour
    {
        [Key(0)]
        public bool IsEnabled { get; set; }

        [Key(1)]
        public UserGroup MinimumUserLevelForPartUnlockingOnFailure { get; set; }
    }
}
