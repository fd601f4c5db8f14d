// Plain stand-in of a PFCi module (a device) on 127.0.0.1 only. TCP: 6-byte frames, five ASCII
// characters and their byte sum; "C0nnn" runs command nnn, a letter with four digits sets a value
// (F frequency, A amplitude, R ramp, G load regulation, i/J/k/L/m/N the frequency, amplitude and
// ramp limits) and is echoed. UDP 30718: a network module configuration packet, answered 00 00 00 FB.
// Start: mono PfciStandIn.exe <tcp port>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PfciStandIn
{
    public sealed class PfciDevice : IDisposable
    {
        public const int ConfigPort = 30718;
        private readonly TcpListener Listener;
        private readonly UdpClient Config;
        private readonly Dictionary<char, int> Values = new Dictionary<char, int>
        {
            ['F'] = 1000, ['A'] = 500, ['R'] = 100, ['G'] = 0, ['W'] = 1, ['P'] = 0,
            ['i'] = 750, ['J'] = 2500, ['k'] = 0, ['L'] = 1000, ['m'] = 5, ['N'] = 1000
        };

        public PfciDevice(int port = 0)
        {
            Listener = new TcpListener(IPAddress.Loopback, port);
            Listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            Config = new UdpClient(new IPEndPoint(IPAddress.Loopback, ConfigPort));
            new Thread(Configure) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)Listener.LocalEndpoint).Port;
        public bool On { get; private set; }
        public bool SoftStart { get; private set; }
        public string Version { get; set; } = "V1.04";
        public int Saves { get; private set; }
        public byte[] LastConfiguration { get; private set; }
        public int this[char letter] => Values[letter];

        public static void Main(string[] args)
        {
            using (var device = new PfciDevice(args.Length > 0 ? int.Parse(args[0]) : 10001))
            {
                Console.WriteLine($"PFCi stand-in on 127.0.0.1:{device.Port}, configuration on UDP {ConfigPort}. Enter ends.");
                Console.ReadLine();
            }
        }

        public void Dispose()
        {
            Listener.Stop();
            Config.Close();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = Listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // stopped
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var frame = new byte[6];
                try
                {
                    while (Read(stream, frame))
                    {
                        if (frame.Take(5).Aggregate(0, (s, b) => s + b) % 256 != frame[5]) continue;
                        var answer = Answer(Encoding.ASCII.GetString(frame, 0, 5));
                        if (answer != null) stream.Write(Frame(answer), 0, 6);
                    }
                }
                catch (Exception)
                {
                    // connection closed
                }
            }
        }

        private static bool Read(NetworkStream stream, byte[] frame)
        {
            for (var n = 0; n < frame.Length;)
            {
                var got = stream.Read(frame, n, frame.Length - n);
                if (got == 0) return false;
                n += got;
            }

            return true;
        }

        private static byte[] Frame(string text)
        {
            var frame = new byte[6];
            Encoding.ASCII.GetBytes(text, 0, 5, frame, 0);
            frame[5] = (byte)frame.Take(5).Aggregate(0, (s, b) => s + b);
            return frame;
        }

        private static string Value(int value) => "C" + value.ToString("0000");

        /// <summary>The answer to one request, or null for one the module does not know.</summary>
        private string Answer(string request)
        {
            if (!int.TryParse(request.Substring(1), out var number)) return null;
            lock (Values)
            {
                if (request[0] != 'C')
                {
                    if (!Values.ContainsKey(request[0])) return null;
                    Values[request[0]] = number;
                    return request;
                }

                switch (number)
                {
                    case 1: return Value(Values['A']);
                    case 2: return Value(Values['F']);
                    case 3: return Value(Values['R']);
                    case 4: return Value(Values['P']);
                    case 5: return Value(Values['k']);
                    case 6: return Value(Values['L']);
                    case 7: return Value(Values['i']);
                    case 8: return Value(Values['J']);
                    case 15: return Value(Values['m']);
                    case 16: return Value(Values['N']);
                    case 13: return Value(Values['W']);
                    case 29: return Value(Values['G']);
                    case 40: return Version;
                    case 10:
                    case 12:
                        On = true;
                        SoftStart = number == 10;
                        return request;
                    case 11:
                        On = false;
                        return request;
                    case 20: return request;
                    case 21:
                        Saves++;
                        return request;
                    case 27:
                    case 28: return Value(0);
                }

                if (number >= 50 && number < 63)
                {
                    Values['W'] = number - 50;
                    return Value(number - 50);
                }

                return null;
            }
        }

        private void Configure()
        {
            try
            {
                while (true)
                {
                    var sender = new IPEndPoint(IPAddress.Loopback, 0);
                    LastConfiguration = Config.Receive(ref sender);
                    Config.Send(new byte[] { 0, 0, 0, 0xFB }, 4, sender);
                }
            }
            catch (Exception)
            {
                // stopped
            }
        }
    }
}
