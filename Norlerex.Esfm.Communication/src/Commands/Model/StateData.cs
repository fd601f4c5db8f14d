/*
 * StateData holds one decoded device state: current and target position, speed, thrust and step
 * number. CreateFrom builds an instance from a received 15-byte frame, using the GetInt and
 * GetShort byte extensions on fixed slices of it. AssignFrom copies a snapshot into an existing
 * instance, and all the equality members compare the same five fields.
 */
using System;
using System.Collections.Generic;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands.Model
{
    public sealed class StateData : IEquatable<StateData>
    {
        public double CurrentPosition { get; set; }
        public short Speed { get; set; }
        public short Thrust { get; set; }
        public double TargetPosition { get; set; }
        public short CurrentStepNumber { get; set; }

        /// <summary>
        /// Overwrites all five fields in place, so holders of this instance see the new values; a
        /// null argument throws NullReferenceException.
        /// </summary>
        public void AssignFrom(StateData other)
        {
            CurrentPosition = other.CurrentPosition;
            Speed = other.Speed;
            Thrust = other.Thrust;
            TargetPosition = other.TargetPosition;
            CurrentStepNumber = other.CurrentStepNumber;
        }

        public static StateData CreateFrom(IReadOnlyList<byte> dataBytes)
        {
            var res = new StateData();
            if (dataBytes == null)
            {
                throw new ArgumentNullException(nameof(dataBytes));
            }

            // The frame must be exactly 15 bytes with 14 in its first byte; bytes 1 to 14 carry
            // the fields in declaration order.
            if (dataBytes[0] != 14 || dataBytes.Count != 15)
            {
                throw new ArgumentException("dataBytes invalid Receive length.");
            }

            // Positions arrive as integer hundredths, so a decoded 12345 becomes 123.45.
            res.CurrentPosition = new byte[] { dataBytes[1], dataBytes[2], dataBytes[3], dataBytes[4] }.GetInt() / 100.0;
            res.Speed = new byte[] { dataBytes[5], dataBytes[6] }.GetShort();
            res.Thrust = new byte[] { dataBytes[7], dataBytes[8] }.GetShort();
            res.TargetPosition = new byte[] { dataBytes[9], dataBytes[10], dataBytes[11], dataBytes[12] }.GetInt() / 100.0;
            res.CurrentStepNumber = new byte[] { dataBytes[13], dataBytes[14] }.GetShort();

            return res;
        }

        public bool Equals(StateData other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(other, this))
                return true;
            // Positions use double.Equals rather than ==, so two NaN values count as equal.
            return CurrentPosition.Equals(other.CurrentPosition) && Speed == other.Speed &&
                   Thrust == other.Thrust && TargetPosition.Equals(other.TargetPosition) &&
                    CurrentStepNumber == other.CurrentStepNumber;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            return obj is StateData other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Mixes every field compared in Equals, so equal instances always produce equal
            // hashes.
            var hashCode = CurrentPosition.GetHashCode();
            hashCode = (hashCode * 397) ^ Speed.GetHashCode();
            hashCode = (hashCode * 397) ^ Thrust.GetHashCode();
            hashCode = (hashCode * 397) ^ TargetPosition.GetHashCode();
            hashCode = (hashCode * 397) ^ CurrentStepNumber.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(StateData left, StateData right)
        {
            // A null left side equals only a null right side; a null right side with a non-null
            // left side reaches Equals, which returns false.
            if (left is null)
                return right is null;

            return left.Equals(right);
        }

        public static bool operator !=(StateData left, StateData right) => !(left == right);

        public override string ToString()
        {
            // The doubles are formatted with the current culture.
            return $@"CurrentPosition: {CurrentPosition}, Speed: {Speed}, Thrust: {Thrust}, TargetPosition: {TargetPosition}, CurrentStepNumber: {CurrentStepNumber}";
        }
    }
}
