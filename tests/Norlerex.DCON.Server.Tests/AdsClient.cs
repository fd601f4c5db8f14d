using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Norlerex.DCON.Server.Tests
{
    /// <summary>A PLC's side of the link: ADS requests as AMS/TCP frames on 127.0.0.1.</summary>
    internal sealed class AdsClient : IDisposable
    {
        private static uint NextInvokeId = 1;
        private readonly TcpClient Client = new TcpClient();
        private readonly ushort ServerPort;

        public AdsClient(int routerPort, ushort serverPort, int timeout = 15000)
        {
            ServerPort = serverPort;
            Client.Connect("127.0.0.1", routerPort);
            Client.ReceiveTimeout = timeout;
        }

        /// <summary>Result code and the rest of the answer.</summary>
        public (uint Result, BinaryReader Answer) Request(ushort command, byte[] body)
        {
            var invokeId = NextInvokeId++;
            var frame = new MemoryStream();
            var writer = new BinaryWriter(frame);
            writer.Write((ushort)0);
            writer.Write((uint)(32 + body.Length));
            writer.Write(new byte[] { 127, 0, 0, 1, 1, 1 });
            writer.Write(ServerPort);
            writer.Write(new byte[] { 127, 0, 0, 1, 1, 2 });
            writer.Write((ushort)851);
            writer.Write(command);
            writer.Write((ushort)4);
            writer.Write((uint)body.Length);
            writer.Write(0u);
            writer.Write(invokeId);
            writer.Write(body);
            Client.GetStream().Write(frame.ToArray(), 0, (int)frame.Length);

            var reader = new BinaryReader(Client.GetStream());
            reader.ReadUInt16();
            var answer = new BinaryReader(new MemoryStream(reader.ReadBytes((int)reader.ReadUInt32())));
            answer.ReadBytes(16);
            Assert(answer.ReadUInt16() == command && answer.ReadUInt16() == 5, "answer to another command");
            answer.ReadBytes(8);
            Assert(answer.ReadUInt32() == invokeId, "answer to another request");
            return (answer.ReadUInt32(), answer);
        }

        public (uint Result, byte[] Data) Read(uint group, uint offset, uint length)
        {
            var (result, answer) = Request(2, Body(group, offset, length));
            return (result, answer.ReadBytes((int)answer.ReadUInt32()));
        }

        public uint Write(uint group, uint offset, byte[] data) =>
            Request(3, Body(group, offset, (uint)data.Length, data)).Result;

        public (uint Result, byte[] Data) ReadWrite(uint group, uint offset, uint readLength, byte[] data)
        {
            var (result, answer) = Request(9, Body(group, offset, readLength, (uint)data.Length, data));
            return (result, answer.ReadBytes((int)answer.ReadUInt32()));
        }

        public static byte[] PlcString(string text) => Encoding.ASCII.GetBytes(text + "\0");

        public void Dispose() => Client.Close();

        private static byte[] Body(params object[] values)
        {
            var body = new MemoryStream();
            var writer = new BinaryWriter(body);
            foreach (var value in values)
            {
                if (value is uint u) writer.Write(u);
                else writer.Write((byte[])value);
            }

            return body.ToArray();
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition) throw new InvalidDataException(message);
        }
    }

    /// <summary>
    /// The DCON Server's licence store and port 80 are the machine's own: test runs in other processes
    /// (dotnet test runs the projects side by side) take turns, holding a loopback port as the lock.
    /// </summary>
    internal static class MachineWideTestLock
    {
        public static IDisposable Take()
        {
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 47999);
            for (var wait = 0; ; wait++)
            {
                try { listener.Start(); return new Releaser(listener); }
                catch (SocketException) when (wait < 3000) { System.Threading.Thread.Sleep(100); }
            }
        }

        private sealed class Releaser : IDisposable
        {
            private readonly TcpListener Listener;

            public Releaser(TcpListener listener) => Listener = listener;

            public void Dispose() => Listener.Stop();
        }
    }
}
