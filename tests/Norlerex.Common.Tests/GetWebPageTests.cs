using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Norlerex.Common.Tests
{
    public class GetWebPageTests
    {
        [Fact]
        public void WebThreadRequest_GetsThePageBodyFromTheDevice()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var server = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var request = ReadRequest(stream);
                    var answer = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/html\r\n\r\n<title>AST12</title>");
                    stream.Write(answer, 0, answer.Length);
                    return request;
                }
            });
            ASTHttpEventArgs result = null;
            var webThread = new WebThread();
            webThread.OnCompleted += (sender, e) => result = e;
            TcpClient socket = null;

            webThread.Request($"http://127.0.0.1:{port}/index.html", "a=1", ref socket);
            listener.Stop();

            Assert.StartsWith("GET /index.html?a=1 HTTP/1.0\r\n", server.Result);
            Assert.Equal(GetWebPage.ErrorCode.eOk, result.Error);
            Assert.Equal("<title>AST12</title>", new StreamReader(result.MS).ReadToEnd());
            Assert.False(webThread._IsBusy);
        }

        /// <summary>
        /// A device that closes without a byte gives no data. One that keeps the connection open unless the
        /// request asks to close it gives its empty body, not its headers. Neither call may hang.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("HTTP/1.0 200 OK\r\nContent-Length: 0\r\n\r\n")]
        public void ReadUrl_EndsWhenTheDeviceIsDone_AndGivesOnlyTheBody(string answer)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var request = ReadRequest(stream);
                    stream.Write(Encoding.ASCII.GetBytes(answer), 0, answer.Length);
                    if (!request.Contains("Connection: close")) stream.Read(new byte[1], 0, 1);
                }
            });

            var read = Task.Run(() =>
            {
                TcpClient socket = null;
                return GetWebPage.ReadUrl($"http://127.0.0.1:{port}/", "", GetWebPage.HttpType.Get, ref socket);
            });

            Assert.True(read.Wait(10000));
            listener.Stop();
            Assert.Empty(read.Result);
        }

        [Fact]
        public void ReadUrl_GetWithBody_LogsTheErrorAndGivesNoData()
        {
            TcpClient socket = null;

            var data = GetWebPage.ReadUrl("http://127.0.0.1:1/", "body", GetWebPage.HttpType.Get, ref socket);

            Assert.Empty(data);
            Assert.Contains(FormFunctions.GetShownLogMessages(),
                m => m.LogMessageType == LogMessageType.Error && m.LogMessage.Contains("Body.Length > 0"));
        }

        /// <summary>The request's header block, as the device's side of the connection reads it.</summary>
        private static string ReadRequest(NetworkStream stream)
        {
            var request = new StringBuilder();
            var buffer = new byte[1024];
            while (!request.ToString().Contains("\r\n\r\n"))
                request.Append(Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
            return request.ToString();
        }
    }
}
