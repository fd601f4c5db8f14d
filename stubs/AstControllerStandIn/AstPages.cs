// Plain stand-in of an AST controller: the pages of the controller's web interface that the AST HTTP clients
// (Norlerex.Ast.Communication) request, built from the stand-in's state. AST5/AST6/AST10/AST11 answer the numbered
// cgiread requests, AST40 the named ones, AST12 its REST measurement list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AstControllerStandIn
{
    /// <summary>A system message in the controller's message list.</summary>
    public sealed class StoredMessage
    {
        public DateTime Time { get; set; }
        public string Text { get; set; }
        public int Code { get; set; }
    }

    public sealed partial class AstController
    {
        public const string RestMeasurementsPath = "/api/v1.0/processdata/measurements";

        /// <summary>Settings fields shown as a choice (select, or radio buttons on AST5 and AST10); all others are text fields.</summary>
        private static readonly HashSet<string> ChoiceFields = new HashSet<string>
        {
            "language", "torqueunit", "direction", "speedreduction", "freestart", "beeperactive", "print", "directchange",
            "startart", "cockpitftp", "progselkey", "type_pgwahl", "pgwahl_lines", "pbactive", "pnetactive"
        };

        public string SerialNumber { get; set; } = "100001";
        public string SoftwareVersion { get; set; } = "V1.0.0";
        public List<StoredMessage> Messages { get; } = new List<StoredMessage>();
        /// <summary>Settings form of AST5/AST11 (field name to value).</summary>
        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>
        {
            ["pos1"] = "127", ["pos2"] = "0", ["pos3"] = "0", ["pos4"] = "1", ["language"] = "1", ["torqueunit"] = "0",
            ["WZ_Kalibrierwert"] = "100", ["pchoice"] = "1"
        };

        private bool IsAst40 => Platform.Contains("AST40");
        private bool IsAst12 => Platform.Contains("AST12");
        /// <summary>Directory of curves, final values and programs on this platform.</summary>
        public string DataRoot => IsAst40 ? "/norlerex" : IsAst12 ? "/processdata" : "/mnt/mmc";

        private AstReply ServeClientPages(AstRequest r)
        {
            if (r.Path == "/" && r.Method == "GET") return AstReply.Html($"<html><head><title>{Platform}</title></head><body></body></html>");
            if (IsAst12) return r.Path.StartsWith(RestMeasurementsPath) ? RestMeasurements(r) : null;
            if (r.Path != "/cgi-bin/cgiread") return null;
            if (r.Method == "POST") return Post(r);
            if (r["dlfile"] != null) return Files.TryGetValue(r["dlfile"], out var file) ? AstReply.File(file.Data) : AstReply.NotFound();

            var page = r["site"] == "-" ? r["request"] : r["site"];
            if (IsAst40)
            {
                switch (page)
                {
                    case "curves": return Listing("curvedata", f => $"<a href=\"javascript:Download('{f}')\">{Name(f)}</a><br>");
                    case "fvalues": return Listing("finaldata", f => FinalValuesLink("fvalues", f));
                    case "sysdata": return SystemPage("#serialnumber_hs", "#versionhs_sw");
                    case "messages": return MessagesPage();
                    case "delfvalues" when r["cmd"] == "delvals": return Delete("finaldata");
                    case "prgremall" when r["cmd"] == "delprog": return Delete("programs");
                }
                return null;
            }
            switch (page)
            {
                case "12": return CurvesPage();
                case "13": return Listing("finaldata", f => FinalValuesLink("13", f));
                case "2": return SettingsPage();
                case "-": return SystemPage("#syssernum", "#versionhs");
            }
            return null;
        }

        private AstReply Post(AstRequest r)
        {
            if (!IsAst40 && r["site"] == "2")
            {
                foreach (var field in r.Values.Where(v => v.Key != "site" && v.Key != "mode")) Settings[field.Key] = field.Value;
                return SettingsPage();
            }
            if (r["site"] == (IsAst40 ? "prgrestore" : "3r") && r.Uploads.TryGetValue("ulfile", out var backup))
            {
                RestorePrograms(backup);
                // The answer is the program page, where each program the controller holds is marked 'existing'.
                return AstReply.Html("<html><head><title>Restore</title></head><body>Programs restored<script>\n" +
                                     string.Concat(FilesIn("programs").Select(f => $"$(\"#{Name(f)}\").addClass('existing');\n")) + "</script></body></html>");
            }
            return null;
        }

        private IEnumerable<string> FilesIn(string folder) => Files.Keys.Where(k => k.StartsWith($"{DataRoot}/{folder}/")).OrderBy(k => k);

        private static string Name(string path) => path.Substring(path.LastIndexOf('/') + 1);

        private string FinalValuesLink(string site, string path) =>
            $"<a class=\"download\" href=\"../cgi-bin/cgiread?site={site}&dlfile={path}\">{Name(path)} ({Files[path].Written:dd-MM-yyyy})</a><br>";

        private AstReply Listing(string folder, Func<string, string> link) =>
            AstReply.Html("<html><head><title>Files</title></head><body>" + string.Concat(FilesIn(folder).Select(link)) + "</body></html>");

        /// <summary>AST5 shows only whether its one curve exists; AST10/11 list their curve files with a script.</summary>
        private AstReply CurvesPage()
        {
            var curves = FilesIn("curvedata").ToList();
            if (Platform.Contains("AST5") || Platform.Contains("AST6"))
            {
                return AstReply.Html("<html><head><title>Curves</title></head><body>" +
                                     (curves.Count == 0 ? "<div style=\"display:none;\">" : "<div>") + "graph.bin</div></body></html>");
            }
            return AstReply.Html("<html><head><title>Curves</title><script>function Update() {}</script></head><body>" +
                                 string.Concat(curves.Select(f => $"<a href=\"javascript:Download('{Name(f)}')\">{Name(f)}</a><br>")) + "</body></html>");
        }

        private AstReply SettingsPage()
        {
            var script = new StringBuilder();
            foreach (var field in Settings)
            {
                if (!ChoiceFields.Contains(field.Key)) script.Append($"$(\"form[name='MainForm'] input[name='{field.Key}']\").val(\"{field.Value}\");\n");
                else if (Platform.Contains("AST5") || Platform.Contains("AST10")) script.Append($"$(\"form[name='MainForm'] input[name='{field.Key}'][value='{field.Value}']\").attr(\"checked\", true);\n");
                else script.Append($"$(\"form[name='MainForm'] select[name='{field.Key}'] option[value='{field.Value}']\").attr(\"selected\", \"selected\");\n");
            }
            return AstReply.Html($"<html><head><title>Settings</title></head><body><form name=\"MainForm\"></form><script>\n{script}</script></body></html>");
        }

        private AstReply SystemPage(string serialId, string versionId) =>
            AstReply.Html($"<html><head><title>System</title></head><body><script>\n$(\"{serialId}\").text(\"{SerialNumber}\");\n$(\"{versionId}\").text(\"{SoftwareVersion}\");\n</script></body></html>");

        private AstReply MessagesPage() =>
            AstReply.Html("<html><head><title>Messages</title></head><body><div id=\"valspace\"> " +
                          string.Join("<br>\n", Messages.Select(m => $"{m.Time:yyyy-MM-dd HH:mm:ss} {m.Text}: {m.Code}")) +
                          "</div><div class=\"centered\"></div></body></html>");

        private AstReply Delete(string folder)
        {
            FilesIn(folder).ToList().ForEach(f => Files.Remove(f));
            return AstReply.Html("<html><head><title>Delete</title></head><body>Deleted</body></html>");
        }

        /// <summary>AST12 REST: the measurement list, and one measurement's data under its name.</summary>
        private AstReply RestMeasurements(AstRequest r)
        {
            if (r.Path.Length > RestMeasurementsPath.Length)
            {
                return Files.TryGetValue(DataRoot + "/measurements" + r.Path.Substring(RestMeasurementsPath.Length), out var file)
                    ? AstReply.File(file.Data) : AstReply.NotFound();
            }
            var items = FilesIn("measurements").Select(f =>
                $"{{\"Name\":\"{Name(f)}\",\"DateTime\":\"{Files[f].Written:s}\",\"State\":0,\"Duration\":0," +
                $"\"Url\":\"http://127.0.0.1:{r.Port}{RestMeasurementsPath}/{Name(f)}\"}}");
            return AstReply.Json("{\"Measurements\":[" + string.Join(",", items) + "]}");
        }
    }
}
