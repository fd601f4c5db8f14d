// Plain stand-in of an AST controller: the pages the DCON server's AST plug-ins request on top of the client pages.
// AST10/AST11/AST40/ComCenter 10 read their version, system, tool, clock and program pages, write settings with cgiread
// "site=ex&cmd=set", and back up and restore their programs; AST12 reads and writes JSON under the REST path /api/v1.0/
// (port 8081 on a real controller), where a DELETE removes the data under its path, a backup file is made from the kept
// data and a restore takes its named parts (any other file is kept under /backup/), a settings reset the kept factory
// settings, and a restart is counted; its current curve comes from its curve folder, its actual final values (CSV) from
// its final values folder.
using System;
using System.Collections.Generic;
using System.Globalization;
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
        /// <summary>Tool data of AST10/AST11/AST40 (name to value), shown on their tool page.</summary>
        public Dictionary<string, string> ToolData { get; } = new Dictionary<string, string>
        {
            ["WZ_SchrauberTyp"] = "EC-Tool 30", ["Seriennummer"] = "200001", ["WZ_Kalibrierwert"] = "100"
        };
        /// <summary>The controller's clock: set through its time page, it runs on from there.</summary>
        public DateTime Clock
        {
            get => DateTime.Now + ClockOffset;
            set => ClockOffset = value - DateTime.Now;
        }
        private TimeSpan ClockOffset;

        /// <summary>The REST paths each part of an AST12 backup file holds (first match; a part holds its path and those below it).</summary>
        private static readonly string[][] BackupParts =
        {
            new[] { "NetworkSettings", "settings/network" }, new[] { "FieldbusSettings", "settings/fieldbus" },
            new[] { "UserSettings", "settings/users" }, new[] { "SystemSettings", "settings" },
            new[] { "ScrewdrivingSequences", "screwdrivingsequences" }, new[] { "InternalLogicSequences", "internallogic" }
        };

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
                    var file = Convert.FromBase64String((string)request["BackupFileBytesString"]);
                    JObject backup;
                    try
                    {
                        backup = JObject.Parse(Encoding.UTF8.GetString(file));
                    }
                    catch (JsonReaderException) // not the stand-in's own form: kept as it came
                    {
                        PutFile("/backup/" + (string)request["BackupFileName"], file);
                        return true;
                    }
                    foreach (var part in backup.Properties().Where(p => (bool?)request[p.Name] == true))
                        foreach (var entry in ((JObject)part.Value).Properties()) RestData[entry.Name] = entry.Value.ToString(Formatting.None);
                    return true;
                case "internal/restart":
                    Restarts++;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// An AST12 backup file: the stand-in's own form, the REST data by path within its parts by name (the
        /// plug-ins only store the file and send it back for a restore). It is kept under /backup/ for download.
        /// </summary>
        private AstReply MakeBackupFile(AstRequest r)
        {
            var backup = new JObject();
            foreach (var entry in RestData)
            {
                var path = entry.Key.Substring(RestPath.Length);
                var part = BackupParts.FirstOrDefault(p => path == p[1] || path.StartsWith(p[1] + "/"))?[0];
                if (part == null) continue;
                if (backup[part] == null) backup[part] = new JObject();
                backup[part][entry.Key] = JToken.Parse(entry.Value);
            }
            var name = $"backup-{Clock:yyyyMMdd-HHmmss}.json";
            PutFile("/backup/" + name, Encoding.UTF8.GetBytes(backup.ToString(Formatting.None)));
            return AstReply.Json(JsonConvert.SerializeObject(new { Url = $"http://127.0.0.1:{r.Port}/backup/{name}", Name = name, DateTime = Clock }));
        }

        /// <summary>
        /// A program backup of AST10/AST11/AST40: the stand-in's own form, the program files by name as JSON (the
        /// plug-ins only store the file and send it back for a restore).
        /// </summary>
        private byte[] ProgramBackup() =>
            Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(FilesIn("programs").ToDictionary(Name, f => Encoding.UTF8.GetString(Files[f].Data))));

        /// <summary>A restore puts back the programs of a program backup; any other file is kept as it came.</summary>
        private void RestorePrograms(byte[] backup)
        {
            Dictionary<string, string> programs;
            try
            {
                programs = JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(backup));
            }
            catch (JsonException)
            {
                PutFile(DataRoot + "/programs/backup.tar.gz", backup);
                return;
            }
            foreach (var program in programs) PutFile($"{DataRoot}/programs/{program.Key}", Encoding.UTF8.GetBytes(program.Value));
        }

        /// <summary>Date and time as the clock page shows them: AST40 writes the date as yyyy-MM-dd, the others as dd.MM.yyyy.</summary>
        private AstReply TimePage(AstRequest r)
        {
            var culture = IsAst40 ? CultureInfo.InvariantCulture : new CultureInfo("de-DE");
            if (r["date"] != null) Clock = DateTime.Parse(r["date"] + " " + r["time"], culture);
            var date = Clock.ToString(IsAst40 ? "yyyy-MM-dd" : "dd.MM.yyyy", culture);
            return AstReply.Html("<html><head><title>Time</title></head><body><form name=\"MainForm\"></form><script>\n" +
                                 $"$(\"form[name='MainForm'] input[name='date']\").val(\"{date}\");\n" +
                                 $"$(\"form[name='MainForm'] input[name='time']\").val(\"{Clock:HH:mm:ss}\");\n</script></body></html>");
        }

        /// <summary>The tool page: AST40 shows the values as element texts, AST10/AST11 as form fields.</summary>
        private AstReply ToolPage() => AstReply.Html("<html><head><title>Tool</title></head><body><form name=\"MainForm\"></form><script>\n" +
            string.Concat(ToolData.Select(d => IsAst40 ? $"$(\"#{d.Key}\").text(\"{d.Value}\");\n" : $"$(\"form[name='MainForm'] input[name='{d.Key}']\").val(\"{d.Value}\");\n")) +
            "</script></body></html>");

        /// <summary>A program's values, one "key=value" line each, as its file holds them, after its number.</summary>
        private AstReply ProgramPage(string number) =>
            AstReply.Html($"program={number}\n" + (Files.TryGetValue($"{DataRoot}/programs/{number}.prg", out var program) ? Encoding.UTF8.GetString(program.Data) : ""));

        private AstReply ServePluginPages(AstRequest r)
        {
            // The home pages the server probes for the controller type: AST12's login page, the cgi home page of the others.
            if (r.Path.StartsWith("/Account/Login")) return IsAst12 ? ServeClientPages(new AstRequest { Method = "GET", Path = "/" }) : Missing();
            if (IsAst12 && r.Path == RestPath + "backup/download" && r.Method == "POST") return MakeBackupFile(r);
            if (IsAst12 && r.Path.StartsWith("/backup/")) return Files.TryGetValue(r.Path, out var backup) ? AstReply.File(backup.Data) : null;
            // AST12's current curve, from its curve folder.
            if (IsAst12 && r.Path == "/ProcessData/MeasurementsDownload/Download")
                return Files.TryGetValue($"{DataRoot}/curvedata/{r["fileName"]}", out var curve) ? AstReply.File(curve.Data) : null;
            // AST12's actual final values, from its final values folder.
            if (IsAst12 && r.Path == "/ProcessData/FinalValuesDownload/Download")
                return Files.TryGetValue($"{DataRoot}/finaldata/{r["fileName"]}", out var values) ? AstReply.File(values.Data) : null;
            if (IsAst12 && r.Path.StartsWith(RestPath) && !r.Path.StartsWith(RestMeasurementsPath))
            {
                if (r.Method == "POST" && RestWrite(r.Path.Substring(RestPath.Length), Encoding.UTF8.GetString(r.Body))) return AstReply.Json("");
                if (r.Method == "DELETE")
                {
                    RestData.Keys.Where(k => k == r.Path || k.StartsWith(r.Path + "/")).ToList().ForEach(k => RestData.Remove(k));
                    return AstReply.Json("");
                }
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
            switch (r["site"] == "-" ? r["request"] : r["site"])
            {
                case "00" when !IsAst40:
                case "tooldata" when IsAst40:
                    return ToolPage();
                case "219" when !IsAst40:
                case "datetime" when IsAst40:
                    return TimePage(r);
                case "getprg":
                    return ProgramPage(r["program"]);
                case "3s" when !IsAst40:
                case "prgbackup" when IsAst40:
                    return AstReply.File(ProgramBackup());
                case "3d" when !IsAst40 && r["cmd"] == "delprog":
                    return Delete("programs");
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
