using System.IO;
using System.Linq;
using System.Text;
using Norlerex.Schraubkurve.Interface;
using Xunit;

namespace Norlerex.Schraubkurve.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void MotorAngleStartsAtZeroBesideTheStandardAngle_AndMotorTorqueHasItsMaximum()
        {
            var data = new MemoryStream();
            using (var w = new BinaryWriter(data, Encoding.ASCII, true))
            {
                w.Write((short)0);
                w.Write("TYPE-120".PadRight(16, '\0').ToCharArray());
                w.Write(250);
                w.Write((short)80);
                w.Write(1000);
                w.Write(100);
                w.Write((short)3);
                short[] items = { 0, 2, 0, 11, 0, 10 };   // angle, motor angle, motor torque
                for (var i = 0; i < 30; i++)
                    w.Write(i < items.Length ? items[i] : (short)0);
                foreach (var (angle, motorAngle, motorTorque) in new[] { (1000, 20000, (short)500), (3500, 22500, (short)2000), (6000, 25000, (short)100) })
                {
                    w.Write(angle);
                    w.Write(motorAngle);
                    w.Write(motorTorque);
                }
            }
            data.Position = 0;

            var converter = new ScrewingDataConverter();
            Assert.True(converter.Convert(data, TorqueUnits.Nm));

            Assert.Equal(new double[] { 0, -90 }, converter.Angle.Take(2).Select(p => p.Y));
            Assert.Equal(new double[] { 0, -90 }, converter.AngleMotor.Take(2).Select(p => p.Y));
            Assert.Equal(4.0, converter.MaxTorqueMotor, 6);
        }

        [Fact]
        public void BlankScrewdriverName_StillGivesTheCurve_AndTheTorqueAxisFromItsValues()
        {
            var data = new MemoryStream();
            using (var w = new BinaryWriter(data, Encoding.ASCII, true))
            {
                w.Write((short)0);
                w.Write(new char[16]);      // no screwdriver name
                w.Write(250);
                w.Write((short)80);
                w.Write(1000);
                w.Write(100);
                w.Write((short)1);
                for (var i = 0; i < 30; i++)
                    w.Write(i == 1 ? (short)1 : (short)0);   // torque
                foreach (short torque in new short[] { 500, 2000, 0 })
                    w.Write(torque);
            }
            data.Position = 0;

            var converter = new ScrewingDataConverter();
            Assert.True(converter.Convert(data, TorqueUnits.Nm));

            Assert.Equal(new[] { 1.0, 4.0 }, converter.Torque.Select(p => p.Y));
            Assert.Equal(4.0, converter.MaxTorque, 6);
        }

        [Fact]
        public void ExtendedHeaderWhoseLengthLeavesRoomForTheDisplayMode_ReadsIt()
        {
            var data = new MemoryStream();
            using (var w = new BinaryWriter(data, Encoding.ASCII, true))
            {
                w.Write(40);                // length of the block after it
                w.Write(0);                 // reserved
                w.Write((short)7);          // start index
                w.Write(100);
                w.Write(1.5);
                w.Write(2.5);
                w.Write((short)0);          // no markers
                foreach (short value in new short[] { 1, 0, 1, 1 })
                    w.Write(value);
                w.Write(2);                 // display mode
            }
            data.Position = 0;

            var info = new ExtInfo(new BinaryReader(data));

            Assert.Equal((7, 2), (info.mStartIndex, info.mDisplayMode));
            Assert.Equal(data.Length, data.Position);
        }
    }
}
