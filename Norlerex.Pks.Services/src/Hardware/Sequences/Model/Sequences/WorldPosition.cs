/*
 * World coordinate with a tolerance comparison. EqualsWorldCoordinate treats two positions as
 * equal when each axis differs by less than a given threshold, and it stores that threshold on
 * this instance, replacing the default of 10.
 */
using System;
using MessagePack;

namespace Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences
{
    [MessagePackObject]
    public class WorldPosition
    {
        [Key(0)]
        private int MinimumDifference = 10;

        [Key(1)]
        public int X { get; set; }

        [Key(2)]
        public int Y { get; set; }

        [Key(3)]
        public int Z { get; set; }

        public bool EqualsWorldCoordinate(WorldPosition obj, int settingDigitsDifferenceBetweenNotification)
        {
            MinimumDifference = settingDigitsDifferenceBetweenNotification;
            if (DoesMatch(X, obj.X) && DoesMatch(Y, obj.Y) && DoesMatch(Z, obj.Z))
                return true;
            return false;
        }

        private bool DoesMatch(int current, int next)
        {
            // Strict comparison: with threshold 10, X values 100 and 109 match but 100 and 110 do
            // not; a threshold of 0 or less matches nothing.
            var difference = Math.Abs(next - current);
            if (difference < MinimumDifference) return true;
            return false;
        }

        public override string ToString()
            => $"{X}/{Y}/{Z}";
    }
}
