// Plain stand-in of an AST screwdriving controller (a device, not rebuilt): a small HTTP server on 127.0.0.1 that
// answers the pages the product's AST clients request from the state it keeps (files, settings, messages).
// Pages are handlers; more pages are added by putting handlers into Handlers (see AstPages.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace AstControllerStandIn
{
    /// <summary>One HTTP request as the controller received it.</summary>
    public sealed class AstRequest
    {
        public string Method { get; set; }
        public string Path { get; set; }
        /// <summary>Port the request came in on (the web port or an extra port such as the REST port).</summary>
        public int Port { get; set; }
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Query and form fields; form fields win over query fields of the same name.</summary>
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Files of a multipart form, by field name.</summary>
        public Dictionary<string, byte[]> Uploads { get; } = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body { get; set; } = new byte[0];

        public string this[string name] => Values.TryGetValue(name, out var value) ? value : null;
    }

    /// <summary>An answer of the controller.</summary>
    public sealed class AstReply
    {
        public int Status { get; set; } = 200;
        public string ContentType { get; set; } = "text/html";
        public byte[] Body { get; set; } = new byte[0];

        public static AstReply Html(string html, int status = 200) => new AstReply { Status = status, Body = Encoding.UTF8.GetBytes(html) };
        public static AstReply Json(string json) => new AstReply { ContentType = "application/json", Body = Encoding.UTF8.GetBytes(json) };
        public static AstReply File(byte[] data) => new AstReply { ContentType = "application/octet-stream", Body = data };
        /// <summary>The controller's error page.</summary>
        public static AstReply NotFound() => Html("<!DOCTYPE html>\n<html><head><title>Error</title></head><body>Not found</body></html>", 404);
    }

    /// <summary>A file on the controller.</summary>
    public sealed class StoredFile
    {
        public StoredFile(byte[] data, DateTime written)
        {
            Data = data;
            Written = written;
        }

        public byte[] Data { get; }
        public DateTime Written { get; }
    }

    public sealed partial class AstController : IDisposable
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private readonly List<TcpListener> Listeners = new List<TcpListener>();

        /// <param name="platform">Controller type shown in the page title, e.g. AST5, AST11, AST12, AST40.</param>
        /// <param name="port">Web port on 127.0.0.1; 0 picks a free one.</param>
        /// <param name="extraPorts">Further ports answered by the same handlers (e.g. a REST port).</param>
        public AstController(string platform, int port = 0, params int[] extraPorts)
        {
            Platform = platform;
            Handlers.Add(ServeClientPages);
            foreach (var p in new[] { port }.Concat(extraPorts))
            {
                var listener = new TcpListener(IPAddress.Loopback, p);
                // A fixed port (80, 8081) may be held for a moment by another test run: wait for it.
                for (var wait = 0; ; wait++)
                {
                    try { listener.Start(); break; }
                    catch (SocketException) when (p != 0 && wait < 600) { System.Threading.Thread.Sleep(100); }
                }
                Listeners.Add(listener);
                Task.Run(() => AcceptLoop(listener));
            }
            Port = ((IPEndPoint)Listeners[0].LocalEndpoint).Port;
        }

        public string Platform { get; }
        public int Port { get; }
        /// <summary>Host and port as the clients take a controller address.</summary>
        public string Address => "127.0.0.1:" + Port;

        /// <summary>The controller's file system, by full path.</summary>
        public Dictionary<string, StoredFile> Files { get; } = new Dictionary<string, StoredFile>();
        /// <summary>Page handlers; the first one that does not return null answers.</summary>
        public List<Func<AstRequest, AstReply>> Handlers { get; } = new List<Func<AstRequest, AstReply>>();

        public void PutFile(string path, byte[] data) => Files[path] = new StoredFile(data, DateTime.Now);

        public void Dispose() => Listeners.ForEach(l => l.Stop());

        private async Task AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client, ((IPEndPoint)listener.LocalEndpoint).Port));
            }
        }

        private void Serve(TcpClient client, int port)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    var request = ReadRequest(stream, port);
                    AstReply reply;
                    lock (Files)
                    {
                        reply = Handlers.Select(h => h(request)).FirstOrDefault(r => r != null) ?? AstReply.NotFound();
                    }
                    var head = $"HTTP/1.1 {reply.Status} {(reply.Status < 300 ? "OK" : "Error")}\r\nContent-Type: {reply.ContentType}\r\n" +
                               $"Content-Length: {reply.Body.Length}\r\nConnection: close\r\n\r\n";
                    stream.Write(Latin1.GetBytes(head), 0, head.Length);
                    stream.Write(reply.Body, 0, reply.Body.Length);
                }
                catch (IOException)
                {
                }
            }
        }

        private static AstRequest ReadRequest(Stream stream, int port)
        {
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n") && !head.ToString().EndsWith("\n\n"))
            {
                var b = stream.ReadByte();
                if (b < 0) break;
                head.Append((char)b);
            }
            var lines = head.ToString().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            var requestLine = lines[0].Split(' ');
            var target = requestLine[1];
            var request = new AstRequest { Method = requestLine[0].ToUpperInvariant(), Path = target.Split('?')[0], Port = port };
            foreach (var line in lines.Skip(1).Where(l => l.Contains(':')))
            {
                request.Headers[line.Substring(0, line.IndexOf(':')).Trim()] = line.Substring(line.IndexOf(':') + 1).Trim();
            }
            if (target.Contains('?')) AddFields(request, target.Substring(target.IndexOf('?') + 1));

            if (request.Headers.TryGetValue("Expect", out var expect) && expect.StartsWith("100"))
            {
                stream.Write(Latin1.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
            }
            var length = request.Headers.TryGetValue("Content-Length", out var l) ? int.Parse(l) : 0;
            request.Body = new byte[length];
            for (var read = 0; read < length;)
            {
                var n = stream.Read(request.Body, read, length - read);
                if (n <= 0) break;
                read += n;
            }

            if (request.Headers.TryGetValue("Transfer-Encoding", out var encoding) && encoding.Contains("chunked")) request.Body = ReadChunked(stream);
            request.Headers.TryGetValue("Content-Type", out var type);
            if (type != null && type.StartsWith("multipart/form-data")) AddMultipart(request, type);
            else if (length > 0) AddFields(request, Latin1.GetString(request.Body));
            return request;
        }

        private static void AddFields(AstRequest request, string fields)
        {
            foreach (var field in fields.Split('&').Where(f => f.Length > 0))
            {
                var parts = field.Split(new[] { '=' }, 2);
                request.Values[Decode(parts[0])] = parts.Length > 1 ? Decode(parts[1]) : string.Empty;
            }
        }

        private static string Decode(string value) => Uri.UnescapeDataString(value.Replace('+', ' '));

        /// <summary>Splits a multipart body; text parts become values, parts with a file name become uploads.</summary>
        private static void AddMultipart(AstRequest request, string contentType)
        {
            var boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
            var body = Latin1.GetString(request.Body);
            foreach (var part in body.Split(new[] { boundary }, StringSplitOptions.None).Skip(1))
            {
                var split = part.IndexOf("\r\n\r\n");
                if (split < 0) continue;
                var headers = part.Substring(0, split);
                var content = part.Substring(split + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                var name = Field(headers, "name");
                if (Field(headers, "filename") != null) request.Uploads[name] = Latin1.GetBytes(content);
                else request.Values[name] = content;
            }
        }

        private static string Field(string headers, string name)
        {
            var match = System.Text.RegularExpressions.Regex.Match(headers, "[;\\s]" + name + "=\"?([^\";\\r\\n]*)");
            return match.Success ? match.Groups[1].Value : null;
        }
    }
}
