// Plain stand-in of an ESFM actuator (a device): answers the RTU frames the ESFM driver sends on a serial line,
// e.g. one end of a socat pseudo-terminal pair. Keeps coils (Y), inputs (X) and data registers, and performs a
// move at once when an operation is started. Start: EsfmActuatorStandIn <tty path>
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Norlerex.Esfm.Communication.Commands;
using Norlerex.Esfm.Communication.Infrastructure.CrcCalculation;

namespace EsfmActuatorStandIn
{
    public sealed class EsfmActuator : IDisposable
    {
        private readonly SerialPort Port;
        private readonly Crc16 Crc = new Crc16();
        private readonly Dictionary<int, ushort> Registers = new Dictionary<int, ushort>();
        private readonly HashSet<int> Coils = new HashSet<int>();
        private readonly Thread Worker;
        private volatile bool Running = true;
        private int Position;

        public EsfmActuator(string portName)
        {
            Port = new SerialPort(portName, 38400) { ReadTimeout = 200 };
            Port.Open();
            Worker = new Thread(Serve) { IsBackground = true };
            Worker.Start();
        }

        /// <summary>The next answer goes out with a wrong CRC.</summary>
        public bool CorruptNextAnswer { get; set; }

        public double PositionMm => Position / 100.0;

        public static void Main(string[] args)
        {
            using (new EsfmActuator(args[0]))
            {
                Console.WriteLine($"ESFM actuator stand-in on {args[0]}; Enter ends it.");
                Console.ReadLine();
            }
        }

        private void Serve()
        {
            var frame = new List<byte>();
            while (Running)
            {
                try
                {
                    frame.Add((byte)Port.ReadByte());
                }
                catch (TimeoutException)
                {
                    frame.Clear();
                    continue;
                }
                catch (Exception) when (!Running)
                {
                    return;
                }

                if (frame.Count >= 8 && frame.Count == ExpectedLength(frame))
                {
                    var answer = Crc.CheckCrc(frame) ? Answer(frame.ToArray()) : null;
                    frame.Clear();
                    if (answer != null)
                    {
                        var bytes = Crc.GetCrc(answer);
                        if (CorruptNextAnswer)
                        {
                            bytes[bytes.Length - 1] ^= 0xFF;
                            CorruptNextAnswer = false;
                        }
                        Port.Write(bytes, 0, bytes.Length);
                    }
                }
            }
        }

        private static int ExpectedLength(List<byte> frame) =>
            frame[1] == KnownFunctionCodes.OutputSignalBatchWrite || frame[1] == KnownFunctionCodes.WriteData ? 9 + frame[6] : 8;

        private byte[] Answer(byte[] request)
        {
            var function = request[1];
            var address = (request[2] << 8) | request[3];
            var count = (request[4] << 8) | request[5];
            switch (function)
            {
                case KnownFunctionCodes.ReadYSignals:
                    return Bits(request, count, i => Coils.Contains(address + i));
                case KnownFunctionCodes.ReadXSignals:
                    return Bits(request, count, i => Input(address + i));
                case KnownFunctionCodes.ReadData:
                    return request.Take(2).Concat(new[] { (byte)(count * 2) })
                        .Concat(Enumerable.Range(address, count).SelectMany(a => new[] { (byte)(Read(a) >> 8), (byte)Read(a) })).ToArray();
                case KnownFunctionCodes.ForcedYSignalOutput:
                    if (request[4] == 0xFF) Coils.Add(address); else Coils.Remove(address);
                    if (address == 0x1C && request[4] == 0xFF) Move(0);
                    return request.Take(6).ToArray();
                case KnownFunctionCodes.EchoBack:
                    return request.Take(6).ToArray();
                case KnownFunctionCodes.WriteData:
                    for (var i = 0; i < count; i++)
                    {
                        Registers[address + i] = (ushort)((request[7 + 2 * i] << 8) | request[8 + 2 * i]);
                    }
                    if (address == 0x9100)
                    {
                        var target = (Read(0x9104) << 16) | Read(0x9105);
                        Move(Read(0x9102) == 2 ? Position + target : target);
                    }
                    return request.Take(6).ToArray();
                default:
                    return new byte[] { request[0], (byte)(function | 0x80), 0x01 };
            }
        }

        private void Move(int target)
        {
            Position = target;
            Registers[0x9000] = (ushort)(Position >> 16);
            Registers[0x9001] = (ushort)Position;
            Registers[0x9004] = Registers[0x9000];
            Registers[0x9005] = Registers[0x9001];
        }

        private bool Input(int address)
        {
            switch (address)
            {
                case 0x49: return Coils.Contains(0x19);
                case 0x4A: return Coils.Contains(0x1C);
                case 0x4B: return true;
                default: return false;
            }
        }

        private ushort Read(int address) => Registers.TryGetValue(address, out var value) ? value : (ushort)0;

        private static byte[] Bits(byte[] request, int count, Func<int, bool> bit)
        {
            var data = new byte[(count + 7) / 8];
            for (var i = 0; i < count; i++)
            {
                if (bit(i)) data[i / 8] |= (byte)(1 << (i % 8));
            }
            return request.Take(2).Concat(new[] { (byte)data.Length }).Concat(data).ToArray();
        }

        public void Dispose()
        {
            Running = false;
            Port.Close();
            Worker.Join(1000);
        }
    }
}
