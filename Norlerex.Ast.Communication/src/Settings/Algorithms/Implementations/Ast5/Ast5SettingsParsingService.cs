/*
 * Builds a settings object from the text of a settings page. It finds the script lines that fill
 * in the named inputs of MainForm and keeps only the value part of each. SetProgramNumber calls
 * ExtractValue once per field with a regex template, the input name and the literal fragments to
 * strip, then sets Pchoice straight from the requested program number. The instance keeps a single
 * Ast5Settings and returns that same object on every call. Each call overwrites the fields of any
 * object an earlier call returned, so a caller that needs several results must copy them.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Norlerex.Ast.Communication.Settings.Algorithms.Implementations.Ast5
{
    public class Ast5SettingsParsingService
    {
        /// <summary>
        /// Created once per service instance and never replaced, so concurrent calls on one service
        /// write into the same object.
        /// </summary>
        private readonly Ast5Settings Settings = new Ast5Settings();

        public Ast5Settings SetProgramNumber(string settingsPage, int programNumber)
        {
            // Worked example: the page line $("form[name='MainForm']
            // input[name='pos1']").val("192"); matches the pattern. Stripping "pos1", then the
            // prefix, then ']").val(" and finally "); leaves 192.
            this.Settings.Pos1 = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "pos1", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");
            this.Settings.Pos2 = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "pos2", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");
            this.Settings.Pos3 = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "pos3", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");
            this.Settings.Pos4 = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "pos4", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");

            this.Settings.Netmask1 = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "netmask1", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");
            this.Settings.Netmask2 = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "netmask2", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");
            this.Settings.Netmask3 = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "netmask3", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");
            this.Settings.Netmask4 = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "netmask4", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");

            this.Settings.Gateway1 = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "gateway1", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");
            this.Settings.Gateway2 = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "gateway2", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");
            this.Settings.Gateway3 = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "gateway3", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");
            this.Settings.Gateway4 = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "gateway4", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");

            // This and the other radio-style fields pass a template built around .attr("checked",
            // true). Each comes with its own middle and closing fragments to strip after the
            // match.
            this.Settings.Language = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}'][value='[A-Za-z0-9_.]*'\]""\).attr\(""checked"", true\);", settingsPage, "language", @"$(""form[name='MainForm'] input[name='", @"'][value='", @"']"").attr(""checked"", true);");

            this.Settings.Torqueunit = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}'][value='[A-Za-z0-9_.]*'\]""\).attr\(""checked"", true\);", settingsPage, "torqueunit", @"$(""form[name='MainForm'] input[name='", @"'][value='", @"']"").attr(""checked"", true);");

            this.Settings.Direction = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}'][value='[A-Za-z0-9_.]*'\]""\).attr\(""checked"", true\);", settingsPage, "direction", @"$(""form[name='MainForm'] input[name='", @"'][value='", @"']"").attr(""checked"", true);");

            this.Settings.Speedreduction = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}'][value='[A-Za-z0-9_.]*'\]""\).attr\(""checked"", true\);", settingsPage, "speedreduction", @"$(""form[name='MainForm'] input[name='", @"'][value='", @"']"").attr(""checked"", true);");

            this.Settings.Freestart = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}'][value='[A-Za-z0-9_.]*'\]""\).attr\(""checked"", true\);", settingsPage, "freestart", @"$(""form[name='MainForm'] input[name='", @"'][value='", @"']"").attr(""checked"", true);");

            this.Settings.Beeperactive = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}'][value='[A-Za-z0-9_.]*'\]""\).attr\(""checked"", true\);", settingsPage, "beeperactive", @"$(""form[name='MainForm'] input[name='", @"'][value='", @"']"").attr(""checked"", true);");

            // Regex matching is case-sensitive by default, so this input name must appear in the
            // page with exactly this casing.
            this.Settings.WZ_Kalibrierwert = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "WZ_Kalibrierwert", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");

            this.Settings.Loststartsig = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}']""\)\.val\(""[A-Za-z0-9_.]*\""\);", settingsPage, "loststartsig", @"$(""form[name='MainForm'] input[name='", @"']"").val(""", @""");");

            // Pchoice is not read from the page; it is the argument itself. Formatting with the
            // invariant culture gives, for example, 12 as "12" whatever the current culture is.
            this.Settings.Pchoice = Convert.ToString(programNumber, CultureInfo.InvariantCulture);

            this.Settings.Progselkey = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}'][value='[A-Za-z0-9_.]*'\]""\).attr\(""checked"", true\);", settingsPage, "progselkey", @"$(""form[name='MainForm'] input[name='", @"'][value='", @"']"").attr(""checked"", true);");
            this.Settings.Type_Pgwahl = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}'][value='[A-Za-z0-9_.]*'\]""\).attr\(""checked"", true\);", settingsPage, "type_pgwahl", @"$(""form[name='MainForm'] input[name='", @"'][value='", @"']"").attr(""checked"", true);");
            this.Settings.Pgwah_Lines = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}'][value='[A-Za-z0-9_.]*'\]""\).attr\(""checked"", true\);", settingsPage, "pgwahl_lines", @"$(""form[name='MainForm'] input[name='", @"'][value='", @"']"").attr(""checked"", true);");

            this.Settings.PbActive = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}'][value='[A-Za-z0-9_.]*'\]""\).attr\(""checked"", true\);", settingsPage, "pbactive", @"$(""form[name='MainForm'] input[name='", @"'][value='", @"']"").attr(""checked"", true);");
            this.Settings.PnetActive = ExtractValue(@"\$\(""form\[name='MainForm'] input\[name='{0}'][value='[A-Za-z0-9_.]*'\]""\).attr\(""checked"", true\);", settingsPage, "pnetactive", @"$(""form[name='MainForm'] input[name='", @"'][value='", @"']"").attr(""checked"", true);");

            // This is the shared instance, not a copy; the next call to this method changes it.
            return this.Settings;
        }

        /// <summary>
        /// The first entry of replaceStrings must be the input name, because it alone is formatted
        /// into the pattern. Every caller above passes the name plus three fragments.
        /// </summary>
        private static string ExtractValue(string regex, string page, params string[] replaceStrings)
        {
            // The name goes into the template unescaped; the names used above contain only letters
            // and underscores.
            var mainPattern = string.Format(CultureInfo.InvariantCulture, regex, replaceStrings[0]);
            var regEx = new Regex(mainPattern);
            // Only the first match on the page is used; any later line for the same input is
            // ignored.
            var result = regEx.Match(page);
            // With no match, ToString gives an empty string, so a missing field becomes "" rather
            // than null.
            var value = result.ToString();

            // The name is removed first and the surrounding fragments after it. Replace removes
            // every occurrence, so a fragment that also occurs inside the value is removed from
            // the value too.
            foreach (var s in replaceStrings)
            {
                value = value.Replace(s, string.Empty);
            }

            return value;
        }
    }
}
