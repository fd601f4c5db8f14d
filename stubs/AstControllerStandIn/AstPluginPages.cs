// Plain stand-in of an AST controller: the pages the DCON server's AST plug-ins request on top of the client pages.
// AST10/AST11/AST40/ComCenter 10 read their version and system pages and write settings with cgiread
// "site=ex&cmd=set"; AST12 reads and writes JSON under the REST path /api/v1.0/ (port 8081 on a real controller), where a
// restore takes the named parts of a backup file, a settings reset the kept factory settings, and a restart is counted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AstControllerStandIn
{
    public sealed partial class AstController
    {
        public const string RestPath = "/api/v1.0/";

        /// <summary>AST12 REST data by path (e.g. "/api/v1.0/settings/datetime"); a POST replaces it.</summary>
        public Dictionary<string, string> RestData { get; } = new Dictionary<string, string>();
        /// <summary>Factory settings by REST path, taken back by a reset of the settings.</summary>
        public Dictionary<string, string> RestDefaults { get; } = new Dictionary<string, string>();
        /// <summary>How often the controller was told to restart.</summary>
        public int Restarts { get; private set; }

        /// <summary>Answers the plug-ins' pages before the client pages.</summary>
        public AstController WithPluginPages()
        {
            Handlers.Insert(0, ServePluginPages);
            return this;
        }

        /// <summary>A body sent in chunks (the REST clients' JSON posts).</summary>
        private static byte[] ReadChunked(Stream stream)
        {
            var body = new MemoryStream();
            for (var size = ChunkSize(stream); size > 0; size = ChunkSize(stream))
            {
                var chunk = new byte[size];
                for (var read = 0; read < size;) read += Math.Max(1, stream.Read(chunk, read, size - read));
                body.Write(chunk, 0, size);
                stream.ReadByte();
                stream.ReadByte();
            }
            stream.ReadByte();
            stream.ReadByte();
            return body.ToArray();
        }

        private static int ChunkSize(Stream stream)
        {
            var line = new StringBuilder();
            for (var b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte()) line.Append((char)b);
            return Convert.ToInt32(line.ToString().Trim().Split(';')[0], 16);
        }

        /// <summary>
        /// The plug-ins' uploads put the announced boundary itself, without the two leading dashes, before each
        /// part: the body is given the dashes, and its closing line is cut off, before the parts are read.
        /// </summary>
        private static string WithDashedBoundaries(AstRequest request, string contentType)
        {
            var boundary = contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
            var body = Latin1.GetString(request.Body);
            if (body.StartsWith("--" + boundary)) return contentType;
            var end = body.LastIndexOf("\r\n--" + boundary + "--");
            request.Body = Latin1.GetBytes((end < 0 ? body : body.Substring(0, end)).Replace(boundary + "\r\n", "--" + boundary + "\r\n"));
            return contentType;
        }

        /// <summary>A controller's error page names its status in the page itself.</summary>
        private static AstReply Missing() => AstReply.Html("<html><head><title>404 Not Found</title></head><body>404 Not Found</body></html>", 404);

        /// <summary>The AST12 REST posts that change more than the data under their own path; true when one was done.</summary>
        private bool RestWrite(string path, string body)
        {
            switch (path)
            {
                case "systemoverview/tooldata": // one tool data item: its value goes to the listed item of its key
                    var list = JArray.Parse(RestData[RestPath + path]);
                    var item = JObject.Parse(body);
                    foreach (var listed in list.Where(i => (string)i["Key"] == (string)item["Key"])) listed["Value"] = item["Value"];
                    RestData[RestPath + path] = list.ToString(Formatting.None);
                    return true;
                case "settings/defaultsettings": // the factory settings come back, the network settings only when asked
                    var withNetwork = (bool)JObject.Parse(body)["SetDefaultNetworkSettings"];
                    foreach (var setting in RestDefaults.Where(d => withNetwork || !d.Key.EndsWith("settings/network"))) RestData[setting.Key] = setting.Value;
                    return true;
                case "backup/upload": // a restore: the backup file holds its parts by name, each as data by REST path
                    var request = JObject.Parse(body);
                    var backup = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String((string)request["BackupFileBytesString"])));
                    foreach (var part in backup.Properties().Where(p => (bool?)request[p.Name] == true))
                        foreach (var entry in ((JObject)part.Value).Properties()) RestData[entry.Name] = entry.Value.ToString(Formatting.None);
                    return true;
                case "internal/restart":
                    Restarts++;
                    return true;
            }
            return false;
        }

        private AstReply ServePluginPages(AstRequest r)
        {
            // The home pages the server probes for the controller type: AST12's login page, the cgi home page of the others.
            if (r.Path.StartsWith("/Account/Login")) return IsAst12 ? ServeClientPages(new AstRequest { Method = "GET", Path = "/" }) : Missing();
            if (IsAst12 && r.Path.StartsWith(RestPath) && !r.Path.StartsWith(RestMeasurementsPath))
            {
                if (r.Method == "POST" && RestWrite(r.Path.Substring(RestPath.Length), Encoding.UTF8.GetString(r.Body))) return AstReply.Json("");
                if (r.Method == "POST") RestData[r.Path] = Encoding.UTF8.GetString(r.Body);
                return RestData.TryGetValue(r.Path, out var json) ? AstReply.Json(json) : null;
            }
            if (r.Path != "/cgi-bin/cgiread") return null;
            if (r["site"] == "ex" && r["cmd"] == "set")
            {
                foreach (var field in r.Values.Where(v => v.Key != "site" && v.Key != "cmd")) Settings[field.Key] = field.Value;
                return AstReply.Html("! 0");
            }
            if (r["site"] == "-" && r["request"] == "-")
            {
                return IsAst40 ? Missing() : AstReply.Html(Encoding.UTF8.GetString(SystemPage("#syssernum", "#versionhs").Body).Replace("<title>System</title>", $"<title>{Platform}</title>"));
            }
            // AST10/AST11 and ComCenter 10 show version and settings on one page; AST40 has a settings page of its own.
            if (r["site"] == "-" && (r["request"] == "01" || r["request"] == "syssettings"))
            {
                return AstReply.Html(Encoding.UTF8.GetString(SystemPage("#syssernum", "#versionhs").Body) + Encoding.UTF8.GetString(SettingsPage().Body));
            }
            return null;
        }
    }
}
