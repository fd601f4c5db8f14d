/*
 * Holds one motion step's parameters and converts them to and from a fixed 32-byte payload.
 * CreateFrom checks a 33-byte received frame whose first byte is 32, then fills each field from
 * consecutive two- or four-byte groups and divides four-byte values by 100. ToPayloadByteArray
 * writes the same fields in the same order without that leading byte, multiplying by 100. Equality
 * and hashing use only the fields carried in the payload.
 */
using System;
using System.Collections.Generic;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands.Model
{
    /// <summary>
    /// Value equality ignores StepNumber, Name and SequenceDescriptor, so two steps with different
    /// numbers but identical motion parameters compare equal.
    /// </summary>
    public sealed class StepData : IEquatable<StepData>
    {
        public int? StepNumber { get; set; }
        /// <summary>
        /// A null StepNumber counts as 0. Integer division truncates, so step 23 gives group 2 and
        /// step 9 gives group 0.
        /// </summary>
        public int Group => StepNumber.GetValueOrDefault() / 10;
        /// <summary>
        /// Neither CreateFrom nor ToPayloadByteArray reads or writes this or SequenceDescriptor, so
        /// they are set only by callers.
        /// </summary>
        public byte Name { get; set; }
        public byte SequenceDescriptor { get; set; }
        public MovementMode MovementMode { get; set; }
        public short Speed { get; set; }
        public double Position { get; set; }
        public short Acceleration { get; set; }
        public short Deceleration { get; set; }
        public short PushingForce { get; set; }
        public short TriggerLevel { get; set; }
        public short PushingSpeed { get; set; }
        public short MovingForce { get; set; }
        public double Area1 { get; set; }
        public double Area2 { get; set; }
        public double InPosition { get; set; }

        /// <summary>
        /// The parsed step has no StepNumber, so its Group is 0.
        /// </summary>
        public static StepData CreateFrom(IReadOnlyList<byte> dataBytes)
            => CreateFrom(dataBytes, null);

        public static StepData CreateFrom(IReadOnlyList<byte> dataBytes, int? stepNumber)
        {
            var command = new StepData() { StepNumber = stepNumber };

            if (dataBytes == null)
                throw new ArgumentNullException(nameof(dataBytes));

            // The frame is one leading byte plus the 32 payload bytes, so payload offset i in
            // ToPayloadByteArray lines up with dataBytes[i + 1] here.
            if (dataBytes[0] != 32 || dataBytes.Count != 33)
                throw new ArgumentException("dataBytes invalid Receive length.");

            command.MovementMode = (MovementMode)new byte[] { dataBytes[1], dataBytes[2] }.GetShort();
            command.Speed = new byte[] { dataBytes[3], dataBytes[4] }.GetShort();
            // The wire value is hundredths, so a raw integer of 12345 becomes a Position of
            // 123.45. Area1, Area2 and InPosition use the same scaling.
            command.Position = new byte[] { dataBytes[5], dataBytes[6], dataBytes[7], dataBytes[8] }.GetInt() / 100.0;
            command.Acceleration = new byte[] { dataBytes[9], dataBytes[10] }.GetShort();
            command.Deceleration = new byte[] { dataBytes[11], dataBytes[12] }.GetShort();
            command.PushingForce = new byte[] { dataBytes[13], dataBytes[14] }.GetShort();
            command.TriggerLevel = new byte[] { dataBytes[15], dataBytes[16] }.GetShort();
            command.PushingSpeed = new byte[] { dataBytes[17], dataBytes[18] }.GetShort();
            command.MovingForce = new byte[] { dataBytes[19], dataBytes[20] }.GetShort();
            command.Area1 = new byte[] { dataBytes[21], dataBytes[22], dataBytes[23], dataBytes[24] }.GetInt() / 100.0;
            command.Area2 = new byte[] { dataBytes[25], dataBytes[26], dataBytes[27], dataBytes[28] }.GetInt() / 100.0;
            command.InPosition = new byte[] { dataBytes[29], dataBytes[30], dataBytes[31], dataBytes[32] }.GetInt() / 100.0;

            return command;
        }

        public byte[] ToPayloadByteArray()
        {
            // Convert.ToInt32 rounds to the nearest integer, with midpoints going to the even
            // neighbour, rather than truncating. For example, 1.005 * 100 is stored as roughly
            // 100.49999 and becomes 100. A scaled value outside the int range throws
            // OverflowException.
            var positionInt = Convert.ToInt32(Position * 100);
            var area1Int = Convert.ToInt32(Area1 * 100);
            var area2Int = Convert.ToInt32(Area2 * 100);
            var inPositionInt = Convert.ToInt32(InPosition * 100);

            // There is no leading length byte here, unlike the frame CreateFrom accepts.
            var rawData = new byte[32];
            // Each field is written high byte first. The offsets match the order in which
            // CreateFrom reads them.
            rawData[0] = ((short)MovementMode).HighByte();
            rawData[1] = ((short)MovementMode).LowByte();
            rawData[2] = Speed.HighByte();
            rawData[3] = Speed.LowByte();
            // The four-byte values go high word first, taking two bytes from each word.
            rawData[4] = positionInt.HighWord()[0];
            rawData[5] = positionInt.HighWord()[1];
            rawData[6] = positionInt.LowWord()[0];
            rawData[7] = positionInt.LowWord()[1];
            rawData[8] = Acceleration.HighByte();
            rawData[9] = Acceleration.LowByte();
            rawData[10] = Deceleration.HighByte();
            rawData[11] = Deceleration.LowByte();
            rawData[12] = PushingForce.HighByte();
            rawData[13] = PushingForce.LowByte();
            rawData[14] = TriggerLevel.HighByte();
            rawData[15] = TriggerLevel.LowByte();
            rawData[16] = PushingSpeed.HighByte();
            rawData[17] = PushingSpeed.LowByte();
            rawData[18] = MovingForce.HighByte();
            rawData[19] = MovingForce.LowByte();
            rawData[20] = area1Int.HighWord()[0];
            rawData[21] = area1Int.HighWord()[1];
            rawData[22] = area1Int.LowWord()[0];
            rawData[23] = area1Int.LowWord()[1];
            rawData[24] = area2Int.HighWord()[0];
            rawData[25] = area2Int.HighWord()[1];
            rawData[26] = area2Int.LowWord()[0];
            rawData[27] = area2Int.LowWord()[1];
            rawData[28] = inPositionInt.HighWord()[0];
            rawData[29] = inPositionInt.HighWord()[1];
            rawData[30] = inPositionInt.LowWord()[0];
            rawData[31] = inPositionInt.LowWord()[1];

            return rawData;
        }

        /// <summary>
        /// This compares the same twelve fields that GetHashCode mixes, keeping equal objects on
        /// equal hash codes. Doubles use Equals, so two NaN values count as equal.
        /// </summary>
        public bool Equals(StepData other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(other, this))
                return true;

            return MovementMode.Equals(other.MovementMode)
                && Speed == other.Speed
                && Position.Equals(other.Position)
                && Acceleration.Equals(other.Acceleration)
                && Deceleration.Equals(other.Deceleration)
                && PushingForce.Equals(other.PushingForce)
                && TriggerLevel.Equals(other.TriggerLevel)
                && PushingSpeed.Equals(other.PushingSpeed)
                && MovingForce.Equals(other.MovingForce)
                && Area1.Equals(other.Area1)
                && Area2.Equals(other.Area2)
                && InPosition.Equals(other.InPosition);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as StepData);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The seed is the enum's integer value. Each later field is folded in by
                // multiplying by 397 and XOR-ing. The unchecked block lets the multiplication wrap
                // around instead of throwing in a checked build.
                int hashCode = (int)MovementMode;
                hashCode = (hashCode * 397) ^ Speed.GetHashCode();
                hashCode = (hashCode * 397) ^ Position.GetHashCode();
                hashCode = (hashCode * 397) ^ Acceleration.GetHashCode();
                hashCode = (hashCode * 397) ^ Deceleration.GetHashCode();
                hashCode = (hashCode * 397) ^ PushingForce.GetHashCode();
                hashCode = (hashCode * 397) ^ TriggerLevel.GetHashCode();
                hashCode = (hashCode * 397) ^ PushingSpeed.GetHashCode();
                hashCode = (hashCode * 397) ^ MovingForce.GetHashCode();
                hashCode = (hashCode * 397) ^ Area1.GetHashCode();
                hashCode = (hashCode * 397) ^ Area2.GetHashCode();
                hashCode = (hashCode * 397) ^ InPosition.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(StepData left, StepData right)
        {
            // A null left operand is handled here, so null == null is true and null == x is false
            // without calling Equals on null.
            if (left is null)
                return right is null;

            return left.Equals(right);
        }

        public static bool operator !=(StepData left, StepData right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            // The output includes StepNumber, Group, Name and SequenceDescriptor even though
            // equality ignores them. A null StepNumber prints as an empty value.
            return $"StepNumber:{StepNumber}, Group:{Group}, Name:{Name}, SequenceDescriptor:{SequenceDescriptor}, " +
                   $"MovementMode:{MovementMode}, Speed:{Speed}, Position:{Position}, Acceleration:{Acceleration}, " +
                   $"Deceleration:{Deceleration}, PushingForce:{PushingForce}, TriggerLevel:{TriggerLevel}, " +
                   $"PushingSpeed:{PushingSpeed}, MovingForce:{MovingForce}, Area1:{Area1}, Area2:{Area2}, InPosition:{InPosition}";
        }

    }
}
