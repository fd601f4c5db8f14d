using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.IO;
// ReSharper disable UnusedMember.Global

namespace Norlerex.Common
{
    /// <summary>
    /// Raw-socket HTTP helpers for the device's web server. Failures are logged and turned into
    /// empty results instead of being thrown.
    /// </summary>
    public static class GetWebPage
    {
      
        /// <summary>
        /// Returns only the response body, after the header block. Any exception, including a null
        /// body, is logged and yields an empty array. The caller's socket is replaced by a new,
        /// closed client.
        /// </summary>
        public static byte[] ReadUrl(string url, string body, HttpType httpType, ref TcpClient socket)
        {
        try
        {
            var myUri = new Uri(url);
            HttpString ht;

            switch (httpType)
            {
                case HttpType.Get:
                    ht = GetString;
                    if (body.Length > 0)
                    {
                        throw new Exception("[ReadUrl] 'Body.Length > 0' bei GET Aufruf.");
                    }
                    break;
                case HttpType.Post:
                    ht = PostString;
                    break;
                case HttpType.Put:
                    ht = PutString;
                    break;
                case HttpType.Delete:
                    ht = DeleteString;
                    if (body.Length > 0)
                    {
                        throw new Exception("[ReadUrl] 'Body.Length > 0' bei DELETE Aufruf.");
                    }
                    break;
                default:
                    throw new Exception("[ReadUrl] Unbekannter Anfragetyp!");
            }

            // The host part of the url must be an IP literal, because UrlQuery hands it to
            // IPAddress.Parse.
            return UrlQuery(myUri.Host, myUri.Port, ht, myUri.PathAndQuery, body, ref socket);
        }
        catch (Exception err)
        {
            FormFunctions.LoggerItemAddEx("ReadUrl->" + err.Message, LogMessageType.Error);
            return Array.Empty<byte>();
        }
        }


        public delegate void CompletedDel(ASTHttpEventArgs e);

        /// <summary>
        /// These four builders differ only in the method word. The Host header is fixed, whatever
        /// the url. The trailing blank line ends the headers, so a body written right after becomes
        /// the request body.
        /// </summary>
        public static string GetString(string pathAndQueryString)
        {
            return "GET " + pathAndQueryString + " HTTP/1.0\r\n" +
                   "Host: 127.0.0.1\r\n" +
                   "Connection: close\r\n" +
                   "Accept: text/html\r\n" +
                   "User-Agent: CSharpTests\r\n\r\n";
        }

        public static string PostString(string pathAndQueryString)
        {
            return "POST " + pathAndQueryString + " HTTP/1.0\r\n" +
                   "Host: 127.0.0.1\r\n" +
                   "Connection: close\r\n" +
                   "Accept: text/html\r\n" +
                   "User-Agent: CSharpTests\r\n\r\n";
        }
        public static string PutString(string pathAndQueryString)
        {
            return "PUT " + pathAndQueryString + " HTTP/1.0\r\n" +
                   "Host: 127.0.0.1\r\n" +
                   "Connection: close\r\n" +
                   "Accept: text/html\r\n" +
                   "User-Agent: CSharpTests\r\n\r\n";
        }
        public static string DeleteString(string pathAndQueryString)
        {
            return "DELETE " + pathAndQueryString + " HTTP/1.0\r\n" +
                   "Host: 127.0.0.1\r\n" +
                   "Connection: close\r\n" +
                   "Accept: text/html\r\n" +
                   "User-Agent: CSharpTests\r\n\r\n";
        }

        /// <summary>
        /// The path sent is always /cgi-bin/cgiread. The url only supplies host and port, in
        /// SendFile. contentLength must cover every part plus the closing delimiter, but not this
        /// header.
        /// </summary>
        public static MemoryStream SendFileHeader(string url, int contentLength, string boundary)
        {
            try
            {
                url = "/cgi-bin/cgiread";
                var ms = new MemoryStream();
                var sendHeader = "POST " + url + " HTTP/1.0\r\n" +
                                 "Host: localhost:3000\r\n" +
                                 "Content-Length: " + System.Convert.ToString(contentLength) +
                                 "\r\n" +
                                 "Origin: http://localhost:3000\r\n" +
                                 "Content-Type: multipart/form-data; " +
                                 "boundary=" + boundary + "\r\n" +
                                 "\r\n";
                ms.Write(sendHeader);
                return ms;
            }
            catch (Exception err)
            {
                FormFunctions.LoggerItemAddEx("SendFileHeader->" + err.Message, LogMessageType.Error);
                return new MemoryStream();
            }
        }

        public struct PartData
        {
            public string Name;
            public string filename;
            public string contenttyp;
            public string content_length;
            public MemoryStream content;

            /// <summary>
            /// C# forbids an explicit parameterless struct constructor, so the bool exists only to
            /// allow one. Its value is ignored.
            /// </summary>
            public PartData(bool init) //parameterloser Konstruktor ist nicht erlaubt.
            {
                Name = string.Empty;
                filename = string.Empty;
                contenttyp = string.Empty;
                content_length = string.Empty;
                content = null;
            }

        }

        /// <summary>
        /// The caller supplies any quoting or separators inside Name. A null content throws, and
        /// the part becomes an empty stream.
        /// </summary>
        public static MemoryStream PartStream(PartData pageData, string boundary)
        {
            try
            {
                var ms = new MemoryStream();
                ms.Write("--" + boundary + "\r\n");
                ms.Write("Content-Disposition: form-data; name=" + pageData.Name);
                if (pageData.filename != string.Empty)
                {
                    ms.Write("filename=" + pageData.filename + "\r\n");
                    ms.Write("Content-Type:" + pageData.contenttyp);
                }
                ms.Write("\r\n\r\n");
                pageData.content.WriteTo(ms);
                ms.Write("\r\n");
                // PartData is a struct, so this sets only the local copy's content_length and the
                // caller's list is unchanged.
                pageData.content_length = System.Convert.ToString(ms.Length);
                return ms;
            }
            catch (Exception err)
            {
                FormFunctions.LoggerItemAddEx("PartStream->" + err.Message, LogMessageType.Error);
                return new MemoryStream();
            }
        }

        public static MemoryStream SendFile(string url, List<PartData> lPar)
        {
            try
            {
                // This gives 27 dashes plus the current ticks in hex, so a new boundary is made
                // for each call. For example, ticks 255 gives 27 dashes followed by "ff".
                var boundary = "---------------------------" +
                               DateTime.Now.Ticks.ToString("x");
                var lmsPar = new List<MemoryStream>();

                for (var i = 0; i < lPar.Count; i++)
                {
                    lmsPar.Add(PartStream(lPar[i], boundary));
                }

                // The closing delimiter is the boundary wrapped in "--" on both sides. It must be
                // the last stream so that it ends the body.
                lmsPar.Add(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(
                                                "--" + boundary + "--\r\n")));


                // This is summed before the header is inserted, so the header is not counted. For
                // example, parts of 120 and 3000 bytes plus a 35-byte delimiter give 3155.
                var iContentLanegth = lmsPar.Sum(item1 => (int)item1.Length);
                lmsPar.Insert(0, SendFileHeader(url, iContentLanegth, boundary.Replace(" ", "")));

                var myUri = new Uri(url);
                // Uri reports -1 when no port is known for the scheme, so anything not above 1
                // falls back to 80.
                var myPort = myUri.Port > 1 ? myUri.Port : 80;
                return UrlSendQuery(myUri.Host, myPort, lmsPar);
            }
            catch (Exception err)
            {
                FormFunctions.LoggerItemAddEx("SendFile->" + err.Message, LogMessageType.Error);
                return new MemoryStream();
            }
        }

        /// <summary>
        /// The text is encoded as UTF-8. A null or read-only stream writes nothing. Exceptions are
        /// logged and never reach the caller.
        /// </summary>
        public static void Write(this Stream stream, string text)
        {
            try
            {
                if (stream != null && stream.CanWrite)
                {
                    var data = System.Text.Encoding.UTF8.GetBytes(text);
                    stream.Write(data, 0, data.Length);
                }
                else
                {
                    System.Diagnostics.Debugger.Break();
                }
            }
            catch (Exception err)
            {
                FormFunctions.LoggerItemAddEx("Write->" + err.Message, LogMessageType.Error);
            }
        }

        public static void Write(this Stream theStream, byte[] data)
        {
            try
            {
                theStream.Write(data, 0, data.Length);
            }
            catch (Exception err)
            {
                FormFunctions.LoggerItemAddEx("Write->" + err.Message, LogMessageType.Error);
            }
        }



        /// <summary>
        /// Sends header and parts as one concatenated write on a new connection. The response is
        /// returned with its headers still included.
        /// </summary>
        private static MemoryStream UrlSendQuery(string hostAddress, int hostPort, List<MemoryStream> toNetwork)
        {
            try
            {
                var ipPort = new IPEndPoint(IPAddress.Parse(hostAddress), hostPort);

                using (var socket = new TcpClient())
                {
                    socket.Connect(ipPort);
                    socket.NoDelay = true;
                    var lbFromNk = new List<byte[]>();
                    using (var ns = socket.GetStream())
                    {
                        using (var lms = new MemoryStream())
                        {
                            foreach (var t in toNetwork)
                            {
                                t.WriteTo(lms);
                            }

                            lms.WriteTo(ns);
                        }

                        ns.Flush();

                        // Blocks, polling every 2 ms, until the device has sent at least one byte
                        // or has closed the connection.
                        while (socket.Client.Available <= 0)
                        {
                            if (socket.Client.Poll(1, SelectMode.SelectRead) && socket.Client.Available == 0)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(2);
                        }

                        // The loop ends only when the socket reads as ready with nothing
                        // available, which is how a closed connection shows. An HTTP/1.0 response
                        // is complete only once the server closes.
                        do
                        {
                            var bRead = new byte[socket.Client.Available];
                            ns.Read(bRead, 0, bRead.Length);
                            lbFromNk.Add(bRead);
                        } while (!socket.Client.Poll(1, SelectMode.SelectRead) || socket.Client.Available != 0);
                    }

                    var lByteLength = lbFromNk.Sum(item => item.Length);
                    var lb = new byte[lByteLength];
                    var oft = 0;

                    foreach (var t in lbFromNk)
                    {
                        Array.Copy(t, 0, lb, oft, t.Length);
                        oft += t.Length;
                    }

                    socket.Close();
                    var toSite = new MemoryStream();
                    // The stream is left positioned at its end, so callers must seek to 0 before
                    // reading it.
                    toSite.Write(lb);
                    return toSite;
                }
            }
            catch (Exception err)
            {
                FormFunctions.LoggerItemAddEx("[UrlSendQuery] Exception:" + err.Message, LogMessageType.Error);
                return new MemoryStream();
            }
        }

        public delegate string HttpString(string pathAndQueryString);

        /// <summary>
        /// Result of a WebThread request: eOk with the body, eNoData when nothing came back.
        /// </summary>
        public enum ErrorCode
        {
            eOk = 0, eNoData = 4
        }

        /// <summary>
        /// GET läd eine Seite, POST sendet Parameter an die Seite
        /// </summary>
        public enum HttpType
        {
            //Wert von Get sollte auf 0 liegen!
            Get = 0, Post = 1, Put = 2, Delete = 3
        }

        public struct SiteSocket
        {
            public String Site;
            public TcpClient Socket;
        }

        /// <summary>
        /// The socket argument always receives this new client, and it is closed before returning.
        /// The body is sent as UTF-8 straight after the header block.
        /// </summary>
        private static byte[] UrlQuery(string hostAddress, int hostPort, HttpString hString, string pathAndQueryString, string body, ref TcpClient socket)
        {
            try
            {
                var lbFromNk = new List<byte[]>();
                socket = new TcpClient
                {
                    ReceiveBufferSize = 8000
                };

                if (!socket.Client.Connected)
                {
                    var ipPort = new IPEndPoint(IPAddress.Parse(hostAddress), hostPort);
                    socket.Connect(ipPort);
                }

                socket.NoDelay = true;

                using (var ns = socket.GetStream())
                {
                    using (var lms = new MemoryStream())
                    {
                        lms.Write(hString(pathAndQueryString));
                        lms.Write(body);
                        lms.WriteTo(ns);
                        ns.Flush();

                        while (socket.Client.Available <= 0)
                        {
                            if (socket.Client.Poll(1, SelectMode.SelectRead) && socket.Client.Available == 0)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(2);
                        }

                        do
                        {
                            byte[] bRead = new byte[socket.Client.Available];
                            var _unused = ns.Read(bRead, 0, bRead.Length);
                            lbFromNk.Add(bRead);
                        } while (!socket.Client.Poll(1, SelectMode.SelectRead) || socket.Client.Available != 0);
                    }
                }

                var lByteLength = lbFromNk.Sum(item => item.Length);
                var lb = new byte[lByteLength];
                var oft = 0;

                foreach (var t in lbFromNk)
                {
                    Array.Copy(t, 0, lb, oft, t.Length);
                    oft += t.Length;
                }
                socket.Close();
                // Removes everything up to and including the first CRLF CRLF, leaving only the
                // body.
                return CutCompare(lb, new byte[] { 13, 10, 13, 10 });
            }
            catch (Exception err)
            {
                FormFunctions.LoggerItemAddEx("[UrlQuery] Exception: " + err.Message, LogMessageType.Error);
                return CutCompare(Array.Empty<byte>(), new byte[] { 13, 10, 13, 10 });
            }
        }

        /// <summary>
        /// Returns the bytes that follow the first occurrence of the separator. If none is found,
        /// the whole input comes back. For example, "H\r\n\r\nab" matches at index 1, so first
        /// becomes 5 and the result is "ab".
        /// </summary>
        private static byte[] CutCompare(byte[] input, IReadOnlyCollection<byte> after)
        {
            try
            {
                var first = 0;
                for (var i = 0; i <= (input.Length - after.Count); i++)
                {
                    // TakeWhile counts the matching prefix, and the Where succeeds only when all
                    // separator bytes matched.
                    if (
                            after.TakeWhile((t, j) => input[i + j] == t).Where((t, j) => j + 1 == after.Count)
                                .Any()
                        )
                    {
                        first = i + after.Count;
                    }
                    if (first != 0)
                    {
                        break;
                    }
                }

                var bResult = new byte[input.Length - first];
                Array.Copy(input, first, bResult, 0, input.Length - first);
                return bResult;
            }
            catch (Exception err)
            {
                FormFunctions.LoggerItemAddEx("[cutCompare] Exception: " + err.Message, LogMessageType.Error);
                return Array.Empty<byte>();
            }
        }
    }
}
