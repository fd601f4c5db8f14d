using System.IO;
using System.Text;

namespace Norlerex.Schraubkurve.Tests
{
    /// <summary>
    /// A screwing data file as the controller writes it: header with tag, screwdriver name and the
    /// items torque (Int16), angle (Int32), speed (Int16) and special item Extra1 (Int16), then one
    /// record per sample. Transmission 2.5, efficiency 80 %, 1000 increments and calibration 100
    /// give 0.002 Nm per torque count, 10000 angle counts per turn and speed = -raw.
    /// </summary>
    internal static class CurveFile
    {
        public static string Write(string path, short tag, short torqueShift, params (short Torque, int Angle, short Speed, short Extra1)[] samples)
        {
            using (var w = new BinaryWriter(File.Create(path), Encoding.ASCII))
            {
                w.Write(tag);
                if (tag == 1 || tag == 3)
                {
                    w.Write(3);
                    w.Write(new byte[3]);
                }
                w.Write("TYPE-120".PadRight(16, '\0').ToCharArray());
                w.Write(250);
                w.Write((short)80);
                w.Write(1000);
                w.Write(100);
                w.Write((short)4);
                short[] items = { 0, 1, 0, 2, 0, 0, 1, 0 };
                for (var i = 0; i < 30; i++)
                    w.Write(i < items.Length ? items[i] : (short)0);
                if (tag >= 2)
                {
                    w.Write(4);
                    w.Write(torqueShift);
                    w.Write((short)0);
                }
                foreach (var s in samples)
                {
                    w.Write(s.Torque);
                    w.Write(s.Angle);
                    w.Write(s.Speed);
                    w.Write(s.Extra1);
                }
            }
            return path;
        }
    }
}
