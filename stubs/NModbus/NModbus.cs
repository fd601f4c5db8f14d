// Stand-in for the NModbus / NModbus.Serial packages (not served by the registry): the members the PKS
// WebApi's fieldbus code calls. A Modbus RTU master over a serial stream: function codes 3 (read holding
// registers), 4 (read input registers) and 16 (write multiple registers), CRC-16 framing, retries.
using System;
using System.IO.Ports;
using System.Threading.Tasks;
using NModbus.Logging;

namespace NModbus.Logging
{
    public enum LoggingLevel { Trace, Debug, Information, Warning, Error, Critical }

    public class ConsoleModbusLogger : IModbusLogger
    {
        private readonly LoggingLevel MinimumLevel;
        public ConsoleModbusLogger(LoggingLevel minimumLevel = LoggingLevel.Debug) { MinimumLevel = minimumLevel; }
        public void Log(LoggingLevel level, string message) { if (level >= MinimumLevel) Console.WriteLine($"[{level}] {message}"); }
    }
}

namespace NModbus.Serial
{
    /// <summary>Hands the transport the bytes of an open serial port.</summary>
    public class SerialPortAdapter : IStreamResource
    {
        private readonly SerialPort Port;
        public SerialPortAdapter(SerialPort port) { Port = port; }
        public int ReadTimeout { get => Port.ReadTimeout; set => Port.ReadTimeout = value; }
        public int WriteTimeout { get => Port.WriteTimeout; set => Port.WriteTimeout = value; }
        public void DiscardInBuffer() => Port.DiscardInBuffer();
        public int Read(byte[] buffer, int offset, int count) => Port.Read(buffer, offset, count);
        public void Write(byte[] buffer, int offset, int count) => Port.Write(buffer, offset, count);
    }
}

namespace NModbus
{
    public interface IModbusLogger { void Log(LoggingLevel level, string message); }

    public interface IStreamResource
    {
        int ReadTimeout { get; set; }
        int WriteTimeout { get; set; }
        void DiscardInBuffer();
        int Read(byte[] buffer, int offset, int count);
        void Write(byte[] buffer, int offset, int count);
    }

    public interface IModbusSerialTransport
    {
        int Retries { get; set; }
        int WaitToRetryMilliseconds { get; set; }
        int ReadTimeout { get; set; }
        int WriteTimeout { get; set; }
    }

    public interface IModbusSerialMaster
    {
        Task<ushort[]> ReadHoldingRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        Task<ushort[]> ReadInputRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        Task WriteMultipleRegistersAsync(byte slaveAddress, ushort startAddress, ushort[] data);
    }

    public interface IModbusFactory
    {
        IModbusSerialTransport CreateRtuTransport(IStreamResource streamResource);
        IModbusSerialMaster CreateMaster(IModbusSerialTransport transport);
    }

    public class ModbusFactory : IModbusFactory
    {
        private readonly IModbusLogger Logger;
        public ModbusFactory(object functionServices = null, bool includeBuiltIn = true, IModbusLogger logger = null) { Logger = logger; }
        public IModbusSerialTransport CreateRtuTransport(IStreamResource streamResource) => new RtuTransport(streamResource, Logger);
        public IModbusSerialMaster CreateMaster(IModbusSerialTransport transport) => new RtuMaster((RtuTransport)transport);
    }

    /// <summary>Exception of a Modbus slave answer (function code with the high bit set).</summary>
    public class SlaveException : Exception
    {
        public SlaveException(string message) : base(message) { }
    }

    internal sealed class RtuTransport : IModbusSerialTransport
    {
        private readonly IStreamResource Stream;
        private readonly IModbusLogger Logger;
        public RtuTransport(IStreamResource stream, IModbusLogger logger) { Stream = stream; Logger = logger; }
        public int Retries { get; set; } = 3;
        public int WaitToRetryMilliseconds { get; set; } = 250;
        public int ReadTimeout { get => Stream.ReadTimeout; set => Stream.ReadTimeout = value; }
        public int WriteTimeout { get => Stream.WriteTimeout; set => Stream.WriteTimeout = value; }

        public static ushort Crc(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        /// <summary>Sends a request PDU to a slave and returns the answer PDU (function code onwards).</summary>
        public byte[] Request(byte slave, byte[] pdu, Func<byte[], int> answerLength)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    var frame = new byte[pdu.Length + 3];
                    frame[0] = slave;
                    Array.Copy(pdu, 0, frame, 1, pdu.Length);
                    var crc = Crc(frame, frame.Length - 2);
                    frame[^2] = (byte)crc;
                    frame[^1] = (byte)(crc >> 8);
                    Stream.DiscardInBuffer();
                    Stream.Write(frame, 0, frame.Length);

                    var head = ReadExactly(3);
                    int length = (head[1] & 0x80) != 0 ? 5 : answerLength(head) + 5;
                    var answer = new byte[length];
                    Array.Copy(head, answer, 3);
                    var rest = ReadExactly(length - 3);
                    Array.Copy(rest, 0, answer, 3, rest.Length);
                    if (Crc(answer, length - 2) != (ushort)(answer[^2] | answer[^1] << 8))
                        throw new System.IO.IOException("Modbus answer has a wrong CRC.");
                    if (answer[0] != slave)
                        throw new System.IO.IOException($"Modbus answer from slave {answer[0]}, expected {slave}.");
                    if ((answer[1] & 0x80) != 0)
                        throw new SlaveException($"Modbus slave {slave} answered function {answer[1] & 0x7F} with exception code {answer[2]}.");
                    return answer[1..^2];
                }
                catch (Exception e) when (e is not SlaveException && attempt < Retries)
                {
                    Logger?.Log(LoggingLevel.Warning, $"Modbus retry {attempt + 1}: {e.Message}");
                    System.Threading.Thread.Sleep(WaitToRetryMilliseconds);
                }
            }
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = Stream.Read(buffer, read, count - read);
                if (n <= 0) throw new TimeoutException("Modbus slave did not answer.");
                read += n;
            }
            return buffer;
        }
    }

    internal sealed class RtuMaster : IModbusSerialMaster
    {
        private readonly RtuTransport Transport;
        public RtuMaster(RtuTransport transport) { Transport = transport; }

        public Task<ushort[]> ReadHoldingRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints) =>
            Task.Run(() => ReadRegisters(slaveAddress, 3, startAddress, numberOfPoints));

        public Task<ushort[]> ReadInputRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints) =>
            Task.Run(() => ReadRegisters(slaveAddress, 4, startAddress, numberOfPoints));

        public Task WriteMultipleRegistersAsync(byte slaveAddress, ushort startAddress, ushort[] data) => Task.Run(() =>
        {
            var pdu = new byte[6 + data.Length * 2];
            pdu[0] = 16;
            Put(pdu, 1, startAddress);
            Put(pdu, 3, (ushort)data.Length);
            pdu[5] = (byte)(data.Length * 2);
            for (int i = 0; i < data.Length; i++) Put(pdu, 6 + i * 2, data[i]);
            Transport.Request(slaveAddress, pdu, head => 3);
        });

        private ushort[] ReadRegisters(byte slave, byte function, ushort start, ushort count)
        {
            var pdu = new byte[5];
            pdu[0] = function;
            Put(pdu, 1, start);
            Put(pdu, 3, count);
            var answer = Transport.Request(slave, pdu, head => head[2]);
            var values = new ushort[answer[1] / 2];
            for (int i = 0; i < values.Length; i++) values[i] = (ushort)(answer[2 + i * 2] << 8 | answer[3 + i * 2]);
            return values;
        }

        private static void Put(byte[] buffer, int offset, ushort value)
        {
            buffer[offset] = (byte)(value >> 8);
            buffer[offset + 1] = (byte)value;
        }
    }
}
