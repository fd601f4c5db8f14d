using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MouseKeyboardActivityMonitor;
using Norlerex.Common;
using Norlerex.DCON.Common.LocalPlugins.Structs.BrowserWindow;
using Norlerex.DCON.Common.LocalPlugins.Structs.Ping;
using Norlerex.DCON.Common.LocalPlugins.Structs.TcpConnection;
using Norlerex.DCON.Common.LocalPlugins.Structs.XmlReader;
using Norlerex.DCON.Server.LocalPlugins;
using Norlerex.DCON.Server.LocalPlugins.Functions.UrlQuery;
using Xunit;

namespace Norlerex.DCON.Server.Tests
{
    /// <summary>The PLC's requests to the local device in slot 0: TCP, URL query, ping, XML texts, clipboard, browser, mouse.</summary>
    [Collection("Server")]
    public class LocalNetworkJobsTests
    {
        private readonly ServerFixture Fixture;

        public LocalNetworkJobsTests(ServerFixture fixture)
        {
            Fixture = fixture;
        }

        private static uint Code(AdsErrorCode code) => (uint)code;

        private static string Text(byte[] data) => Encoding.UTF8.GetString(data).Trim0();

        /// <summary>A peer on a loopback port that answers one request with the given reply, or closes on null.</summary>
        private static int Serve(Func<string, string> reply)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                using (var peer = listener.AcceptTcpClient())
                {
                    listener.Stop();
                    var stream = peer.GetStream();
                    var buffer = new byte[4096];
                    var answer = reply(Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
                    if (answer != null)
                    {
                        stream.Write(Encoding.ASCII.GetBytes(answer), 0, answer.Length);
                        stream.Read(buffer, 0, buffer.Length);
                    }
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        [Fact]
        public void Ping_OfLoopback_AnswersOneRoundTripTimePerPing()
        {
            using (var client = new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort))
            {
                var ping = new PingPayload { IpAddress = "127.0.0.1", PingCount = 2, TimeoutMs = 1000 };
                var (result, data) = client.ReadWrite(0x10050, 0, 255, ByteFunctions.ToByteArray(ping));
                Assert.Equal(Code(AdsErrorCode.NoError), result);
                Assert.Matches("^[0-9]+,[0-9]+$", Text(data));

                ping.PingCount = 0;
                Assert.Equal(Code(AdsErrorCode.InternalError), client.ReadWrite(0x10050, 0, 255, ByteFunctions.ToByteArray(ping)).Result);
            }
        }

        [Fact]
        public void Tcp_ConnectSendAndDisconnect_TalkToTheServerTheSessionNames()
        {
            var port = Serve(message => "got " + message + ";");
            using (var client = new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort))
            {
                var connect = new TcpConnectPayload { Server = "127.0.0.1", Port = port };
                var (result, data) = client.ReadWrite(0x10060, 1, 37, ByteFunctions.ToByteArray(connect));
                Assert.Equal(Code(AdsErrorCode.NoError), result);
                var session = Text(data);
                Assert.Equal(36, session.Length);

                var send = new TcpSendMessagePayload { SessionId = session, Timeout = 5000, Delimiter = ";", Message = "hello" };
                (result, data) = client.ReadWrite(0x10060, 4, 255, ByteFunctions.ToByteArray(send));
                Assert.Equal(Code(AdsErrorCode.NoError), result);
                Assert.Equal("got hello;", Text(data));

                Assert.Equal(Code(AdsErrorCode.NoError), client.Write(0x10060, 2, AdsClient.PlcString(session)));
                Assert.Equal(Code(AdsErrorCode.InternalError), client.ReadWrite(0x10060, 4, 255, ByteFunctions.ToByteArray(send)).Result);
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidData), client.Write(0x10060, 2, AdsClient.PlcString(session)));
            }
        }

        [Fact]
        public void Tcp_RefusedConnectionSilentOrClosedPeerAndUnknownOffsets_AreAnsweredWithTheirErrorCodes()
        {
            var closedPort = ServerFixture.FreePort();
            using (var client = new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort))
            {
                var connect = new TcpConnectPayload { Server = "127.0.0.1", Port = closedPort };
                Assert.Equal(Code(AdsErrorCode.InternalError), client.ReadWrite(0x10060, 1, 37, ByteFunctions.ToByteArray(connect)).Result);
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidOffset), client.ReadWrite(0x10060, 9, 37, ByteFunctions.ToByteArray(connect)).Result);
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidOffset), client.Write(0x10060, 9, new byte[0]));

                // A peer that keeps silent times out; one that closes gives no data; disconnect all ends both sessions.
                var send = new TcpSendMessagePayload { Timeout = 300, Delimiter = ";", Message = "hello" };
                foreach (var (reply, error) in new[] { ("", AdsErrorCode.DeviceTimeOut), (null, AdsErrorCode.DeviceInvalidData) })
                {
                    connect.Port = Serve(message => reply);
                    send.SessionId = Text(client.ReadWrite(0x10060, 1, 37, ByteFunctions.ToByteArray(connect)).Data);
                    Assert.Equal(Code(error), client.ReadWrite(0x10060, 4, 255, ByteFunctions.ToByteArray(send)).Result);
                }
                Assert.Equal(Code(AdsErrorCode.NoError), client.Write(0x10060, 3, new byte[0]));
                Assert.Equal(Code(AdsErrorCode.InternalError), client.ReadWrite(0x10060, 4, 255, ByteFunctions.ToByteArray(send)).Result);
            }
        }

        [Fact]
        public void UrlQuery_AnswersTheRequestedPartOfThePage_AndItsWholeLength()
        {
            var page = "<html>" + new string('a', 300) + "</html>";
            var port = Serve(request => $"HTTP/1.1 200 OK\r\nContent-Length: {page.Length}\r\n\r\n{page}");
            using (var client = new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort))
            {
                var query = new UrlQueryInput { StartPosition = 290, Url = $"http://127.0.0.1:{port}/status" };
                var (result, data) = client.ReadWrite(0x10070, 0, 260, ByteFunctions.ToByteArray(query));
                Assert.Equal(Code(AdsErrorCode.NoError), result);
                var answer = ByteFunctions.ToStructure<UrlQueryResult>(data);
                Assert.Equal(313, answer.CompleteLength);
                Assert.Equal("aaaaaaaaaaaaaaaa</html>", answer.WebsiteContent);
            }
        }

        [Fact]
        public void UrlQuery_OfAPageNotFound_IsAnsweredWithAnError()
        {
            var port = Serve(request => "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n\r\n");
            using (var client = new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort))
            {
                var query = new UrlQueryInput { Url = $"http://127.0.0.1:{port}/status" };
                Assert.Equal(Code(AdsErrorCode.InternalError), client.ReadWrite(0x10070, 0, 260, ByteFunctions.ToByteArray(query)).Result);
            }
        }

        [Fact]
        public void XmlErrorText_IsLookedUpByPrefixNumberAndLanguage()
        {
            var file = Path.Combine(Path.GetTempPath(), "dcon-errors.xml");
            File.WriteAllText(file, "<texts><text prefix=\"MOT\" id=\"7\"><English><![CDATA[Motor overload]]></English>" +
                "<Deutsch><![CDATA[Motor \u00fcberlastet]]></Deutsch></text></texts>");
            var define = ByteFunctions.ToByteArray(new XmlReaderDataFromPlc { FileName = file, Prefix = "MOT", Language = "English" });
            var german = ByteFunctions.ToByteArray(new XmlReaderDataFromPlc { FileName = file, Prefix = "MOT", Language = "Deutsch" });
            using (var client = new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort))
            {
                var (result, data) = client.ReadWrite(0x10010, 7, 81, define);
                Assert.Equal(Code(AdsErrorCode.NoError), result);
                Assert.Equal("Motor overload", Text(data));
                (result, data) = client.ReadWrite(0x10010, 7, 81, german);
                Assert.Equal("Motor \u00fcberlastet\0", Encoding.GetEncoding(1252).GetString(data));

                Assert.Equal(Code(AdsErrorCode.DeviceSymbolNotFound), client.ReadWrite(0x10010, 8, 81, define).Result);
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidSize), client.ReadWrite(0x10010, 7, 10, define).Result);
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidSize), client.ReadWrite(0x10010, 7, 81, new byte[20]).Result);
            }
        }

        [Fact]
        public void Clipboard_SetAndSetAndPaste_PutTheTextOnTheClipboard()
        {
            using (var client = new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort))
            {
                Assert.Equal(Code(AdsErrorCode.NoError), client.Write(0x5, 1, AdsClient.PlcString("torque 12.5")));
                Assert.Equal("torque 12.5", Clipboard.GetText());
                Assert.Equal(Code(AdsErrorCode.NoError), client.Write(0x5, 2, AdsClient.PlcString("angle 90")));
                Assert.Equal("angle 90", Clipboard.GetText());
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidOffset), client.Write(0x5, 3, AdsClient.PlcString("x")));
            }
        }

        [Fact]
        public void Browser_ShowStartsTheViewerWithTheWindowAsked_AndHideEndsIt()
        {
            var log = Path.Combine(Path.GetTempPath(), "browser-viewer.log");
            File.Delete(log);
            Environment.SetEnvironmentVariable("BROWSER_VIEWER_LOG", log);
            // The build puts the viewer into Plugins/x86 beside the program; the test runner's copy of it runs elsewhere.
            var viewerExe = Path.Combine(Program.PluginsFolder, "x86", "Norlerex.BrowserViewer.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(viewerExe));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "x86", "Norlerex.BrowserViewer.exe"), viewerExe, true);
            var show = new StShowBrowserWindow { URL = "http://127.0.0.1/help", XPos = 10, YPos = 20, Width = 300, Height = 200 };
            var showEx = new StShowBrowserWindowEx { URL = "http://127.0.0.1/x", XPos = 1, YPos = 2, Width = 3, Height = 4, ZoomLevel = 150 };
            using (var client = new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort))
            {
                Assert.Equal(Code(AdsErrorCode.NoError), client.Write(0x911, 1, ByteFunctions.ToByteArray(show)));
                var viewer = Viewer(log, 1);
                Assert.EndsWith("-Url http://127.0.0.1/help -Location 10,20 -Width 300 -Height 200 -Zoom:True -ZoomLevel 100", viewer.Request);
                Assert.Equal(Code(AdsErrorCode.NoError), client.Write(0x911, 2, new byte[0]));
                Assert.True(viewer.Process.WaitForExit(5000));

                Assert.Equal(Code(AdsErrorCode.NoError), client.Write(0x911, 0x11, ByteFunctions.ToByteArray(showEx)));
                viewer = Viewer(log, 2);
                Assert.EndsWith("-Url http://127.0.0.1/x -Location 1,2 -Width 3 -Height 4 -Zoom:False -ZoomLevel 150", viewer.Request);
                Assert.Equal(Code(AdsErrorCode.NoError), client.Write(0x911, 2, new byte[0]));
                Assert.True(viewer.Process.WaitForExit(5000));

                Assert.Equal(Code(AdsErrorCode.DeviceInvalidData), client.Write(0x911, 1, new byte[8]));
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidGroup), client.Write(0x911, 3, new byte[0]));
            }
        }

        [Fact]
        public void Mouse_MoveAndLeftClickOfTheHook_AreReadAsCounterAndPosition()
        {
            var listener = typeof(LocalDevice).GetField("MouseListener", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fixture.Server.Local_Device);
            Action<string, MouseButtons, int, int> hook = (name, button, x, y) =>
                ((Delegate)listener.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(listener))
                .DynamicInvoke(listener, new MouseEventExtArgs(button, 1, x, y, 0));
            Func<AdsClient, uint, uint, string> read = (client, offset, length) =>
            {
                var (result, data) = client.Read(0x10000, offset, length);
                var reader = new BinaryReader(new MemoryStream(data));
                return result == 0 && data.Length == 8 ? $"{reader.ReadUInt32()} {reader.ReadInt16()} {reader.ReadInt16()}" : $"{result} {data.Length}";
            };
            using (var client = new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort))
            {
                var moves = uint.Parse(read(client, 1, 8).Split(' ')[0]);
                hook("MouseMoveExt", MouseButtons.None, 640, 480);
                Assert.Equal($"{moves + 1} 640 480", read(client, 1, 8));
                Assert.Equal($"{moves + 1} 640 480", read(client, 1, 8));

                var clicks = uint.Parse(read(client, 2, 8).Split(' ')[0]);
                hook("MouseDownExt", MouseButtons.Left, 12, 34);
                hook("MouseDownExt", MouseButtons.Right, 56, 78);
                Assert.Equal($"{clicks + 1} 12 34", read(client, 2, 8));

                Assert.Equal("0 0", read(client, 2, 4));
                Assert.Equal($"{Code(AdsErrorCode.DeviceInvalidOffset)} 0", read(client, 3, 8));
            }
        }

        /// <summary>The request and process of the stand-in viewer that wrote the given line of its log.</summary>
        private static (string Request, Process Process) Viewer(string log, int line)
        {
            for (var i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length < line); i++)
                Thread.Sleep(100);
            var request = File.ReadAllLines(log)[line - 1];
            return (request, Process.GetProcessById(int.Parse(request.Split(' ')[0])));
        }
    }
}
