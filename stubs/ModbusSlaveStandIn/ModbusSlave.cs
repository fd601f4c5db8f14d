// Plain stand-in of the PKS fieldbus gateway module (a device): a Modbus RTU slave on a serial line, e.g. one end
// of a socat pseudo-terminal pair. It keeps one map of 16-bit registers and answers the function codes the PKS
// WebApi's fieldbus code sends: 3 and 4 read registers, 16 writes them; other codes get exception 1. Frames for
// another slave address or with a wrong CRC get no answer. A write to the command register 1999 answers the
// settings handshake in the status register 999 (bit 7: configuration stored).
// Start: ModbusSlaveStandIn <tty path> [fieldbus type code put into register 59, default 21 = PROFINET]
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace ModbusSlaveStandIn
{
    public sealed class ModbusSlave : IDisposable
    {
        private readonly SerialPort Port;
        private readonly Thread Worker;
        private volatile bool Running = true;

        public ModbusSlave(string portName, byte slaveAddress = 2)
        {
            SlaveAddress = slaveAddress;
            Port = new SerialPort(portName, 115200, Parity.Even, 8, StopBits.One) { ReadTimeout = 200 };
            Port.Open();
            Worker = new Thread(Serve) { IsBackground = true };
            Worker.Start();
        }

        public byte SlaveAddress { get; }

        public ushort[] Registers { get; } = new ushort[ushort.MaxValue + 1];

        public static void Main(string[] args)
        {
            using var slave = new ModbusSlave(args[0]);
            slave.Registers[59] = args.Length > 1 ? ushort.Parse(args[1]) : (ushort)21;
            Console.WriteLine($"Modbus slave stand-in (address {slave.SlaveAddress}) on {args[0]}; Enter ends it.");
            Console.ReadLine();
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

                if (frame.Count < 8 || frame.Count != (frame[1] == 16 ? 9 + frame[6] : 8)) continue;
                var request = frame.ToArray();
                frame.Clear();
                if (request[0] != SlaveAddress || Crc(request, request.Length - 2) != (request[^2] | request[^1] << 8)) continue;
                var answer = Answer(request);
                var crc = Crc(answer, answer.Length - 2);
                answer[^2] = (byte)crc;
                answer[^1] = (byte)(crc >> 8);
                Port.Write(answer, 0, answer.Length);
            }
        }

        /// <summary>The answer frame, with room for the CRC at its end.</summary>
        private byte[] Answer(byte[] request)
        {
            var function = request[1];
            var address = request[2] << 8 | request[3];
            var count = request[4] << 8 | request[5];
            byte[] answer;
            switch (function)
            {
                case 3:
                case 4:
                    answer = new byte[5 + count * 2];
                    answer[2] = (byte)(count * 2);
                    for (var i = 0; i < count; i++)
                    {
                        var value = Registers[(address + i) & 0xFFFF];
                        answer[3 + i * 2] = (byte)(value >> 8);
                        answer[4 + i * 2] = (byte)value;
                    }
                    break;
                case 16:
                    for (var i = 0; i < count; i++) Registers[(address + i) & 0xFFFF] = (ushort)(request[7 + i * 2] << 8 | request[8 + i * 2]);
                    // Bit 7 of the status register 999 (configuration stored) follows bit 7 of the command register
                    // 1999: the product writes 0x40 and waits for 0, then 0x80 and waits for 1.
                    Registers[999] = (ushort)(Registers[999] & ~0x80 | Registers[1999] & 0x80);
                    answer = new byte[8];
                    Array.Copy(request, 2, answer, 2, 4);
                    break;
                default:
                    answer = new byte[5];
                    function |= 0x80;
                    answer[2] = 1;
                    break;
            }
            answer[0] = SlaveAddress;
            answer[1] = function;
            return answer;
        }

        private static int Crc(byte[] data, int length)
        {
            var crc = 0xFFFF;
            for (var i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (var bit = 0; bit < 8; bit++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return crc;
        }

        public void Dispose()
        {
            Running = false;
            Port.Close();
            Worker.Join(1000);
        }
    }
}
