/*
 * Rebuilds a device settings form from the script text of its settings page, with the program
 * choice set to a caller-given number. Each field is read by searching the page for the
 * jQuery-style line that presets that form control. That line is either an input's val call or a
 * select option marked selected, and the fixed text around the value is stripped away. A few
 * fields are not read but set to fixed strings. Every result is written into one Ast11Settings
 * object that the instance keeps and returns on each call.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Norlerex.Ast.Communication.Settings.Algorithms.Implementations.Ast11
{
  public class Ast11SettingsParsingService : IAstSettingsParsingService
  {
    /// <summary>
    /// Two calls on the same instance write into this same object, so a result obtained earlier
    /// changes when SetProgramNumber runs again.
    /// </summary>
    private readonly Ast11Settings Settings = new Ast11Settings();

    /// <summary>
    /// Reads each field from settingsPage in turn and returns the filled Settings. A field comes
    /// back as an empty string, instead of failing, when its control line is missing or its value
    /// holds a character outside letters, digits, underscore and dot. A null page makes Regex.Match
    /// throw.
    /// </summary>
    public Ast11Settings SetProgramNumber(string settingsPage, int programNumber)
    {
      // Reset, Artprogwahl and Site are fixed strings, not taken from the page, so they are
      // identical on every call whatever the device shows.
      Settings.Reset = "0";
      // Input fields use the val pattern. Take the page line $("form[name='MainForm']
      // input[name='pos1']").val("10"); the regex matches the whole line. ExtractValue then strips
      // pos1, the prefix, ']").val(" and "); leaving 10.
      Settings.Pos1 = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "pos1", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Pos2 = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "pos2", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Pos3 = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "pos3", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Pos4 = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "pos4", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      // The four netmask parts are read separately with the same input pattern, each as its own
      // string. Nothing checks that together they form a valid mask.
      Settings.Netmask1 = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "netmask1", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Netmask2 = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "netmask2", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Netmask3 = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "netmask3", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Netmask4 = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "netmask4", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      // Gateway parts follow the same rule. A part missing from the page becomes an empty string
      // without affecting the others.
      Settings.Gateway1 = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "gateway1", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Gateway2 = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "gateway2", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Gateway3 = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "gateway3", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Gateway4 = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "gateway4", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      // Select fields use the option pattern and take the value of the option preset as selected.
      // For $("form[name='MainForm'] select[name='language'] option[value='3']").attr("selected",
      // "selected"); the removals leave 3. If several options of one select are marked, only the
      // first such line in the page counts.
      Settings.Language = ExtractValue("\\$\\(\"form\\[name='MainForm'] select\\[name='{0}'] option\\[value='[A-Za-z0-9_.]*'\\]\"\\).attr\\(\"selected\", \"selected\"\\);", settingsPage, "language", "$(\"form[name='MainForm'] select[name='", "'] option[value='", "']\").attr(\"selected\", \"selected\");");
      Settings.Torqueunit = ExtractValue("\\$\\(\"form\\[name='MainForm'] select\\[name='{0}'] option\\[value='[A-Za-z0-9_.]*'\\]\"\\).attr\\(\"selected\", \"selected\"\\);", settingsPage, "torqueunit", "$(\"form[name='MainForm'] select[name='", "'] option[value='", "']\").attr(\"selected\", \"selected\");");
      Settings.Direction = ExtractValue("\\$\\(\"form\\[name='MainForm'] select\\[name='{0}'] option\\[value='[A-Za-z0-9_.]*'\\]\"\\).attr\\(\"selected\", \"selected\"\\);", settingsPage, "direction", "$(\"form[name='MainForm'] select[name='", "'] option[value='", "']\").attr(\"selected\", \"selected\");");
      Settings.Speedreduction = ExtractValue("\\$\\(\"form\\[name='MainForm'] select\\[name='{0}'] option\\[value='[A-Za-z0-9_.]*'\\]\"\\).attr\\(\"selected\", \"selected\"\\);", settingsPage, "speedreduction", "$(\"form[name='MainForm'] select[name='", "'] option[value='", "']\").attr(\"selected\", \"selected\");");
      Settings.Freestart = ExtractValue("\\$\\(\"form\\[name='MainForm'] select\\[name='{0}'] option\\[value='[A-Za-z0-9_.]*'\\]\"\\).attr\\(\"selected\", \"selected\"\\);", settingsPage, "freestart", "$(\"form[name='MainForm'] select[name='", "'] option[value='", "']\").attr(\"selected\", \"selected\");");
      Settings.Beeperactive = ExtractValue("\\$\\(\"form\\[name='MainForm'] select\\[name='{0}'] option\\[value='[A-Za-z0-9_.]*'\\]\"\\).attr\\(\"selected\", \"selected\"\\);", settingsPage, "beeperactive", "$(\"form[name='MainForm'] select[name='", "'] option[value='", "']\").attr(\"selected\", \"selected\");");
      Settings.Print = ExtractValue("\\$\\(\"form\\[name='MainForm'] select\\[name='{0}'] option\\[value='[A-Za-z0-9_.]*'\\]\"\\).attr\\(\"selected\", \"selected\"\\);", settingsPage, "print", "$(\"form[name='MainForm'] select[name='", "'] option[value='", "']\").attr(\"selected\", \"selected\");");
      // The key is matched case-sensitively exactly as written here, so this mixed-case key must
      // appear in the page in the same form.
      Settings.WZ_Kalibrierwert = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "WZ_Kalibrierwert", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      // The key searched for is the lower-case string maintenance_interval, not the property name.
      Settings.Maintenance_interval = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "maintenance_interval", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Curvenum = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "curvenum", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Transratio = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "transratio", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Efficiency = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "efficiency", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      // Directchange and Startart are selects placed among inputs. Reading a select with the input
      // pattern, or the reverse, gives an empty string, because the page line would not have that
      // shape.
      Settings.Directchange = ExtractValue("\\$\\(\"form\\[name='MainForm'] select\\[name='{0}'] option\\[value='[A-Za-z0-9_.]*'\\]\"\\).attr\\(\"selected\", \"selected\"\\);", settingsPage, "directchange", "$(\"form[name='MainForm'] select[name='", "'] option[value='", "']\").attr(\"selected\", \"selected\");");
      Settings.Startart = ExtractValue("\\$\\(\"form\\[name='MainForm'] select\\[name='{0}'] option\\[value='[A-Za-z0-9_.]*'\\]\"\\).attr\\(\"selected\", \"selected\"\\);", settingsPage, "startart", "$(\"form[name='MainForm'] select[name='", "'] option[value='", "']\").attr(\"selected\", \"selected\");");
      Settings.Loststartsig = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "loststartsig", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      // Fixed like Reset. Pchoice below is the only value supplied by the caller.
      Settings.Artprogwahl = "0";
      // Formatted with the invariant culture, so 12 gives "12" and a negative number gets a plain
      // leading minus. The number is not range-checked.
      Settings.Pchoice = Convert.ToString(programNumber, CultureInfo.InvariantCulture);
      // Like every input, the value is returned as found, with no trimming or parsing beyond
      // removing the surrounding text.
      Settings.Scanmask = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "scanmask", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      // Fifteen from/to pairs, keyed 01 to 15 with a leading zero, are read as independent
      // strings. Nothing checks that a from value is below its to value, or that both sides of a
      // pair are present.
      Settings.Bcprg01from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg01from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg01to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg01to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg02from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg02from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg02to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg02to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg03from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg03from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg03to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg03to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg04from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg04from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg04to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg04to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      // Keys keep the two-digit form, so the page must also write the key as bcprg05from for this
      // field to be found.
      Settings.Bcprg05from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg05from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg05to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg05to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg06from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg06from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg06to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg06to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg07from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg07from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg07to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg07to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg08from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg08from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg08to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg08to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg09from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg09from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg09to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg09to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg10from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg10from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg10to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg10to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg11from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg11from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg11to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg11to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg12from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg12from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg12to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg12to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg13from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg13from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg13to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg13to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg14from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg14from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg14to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg14to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg15from = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg15from", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      Settings.Bcprg15to = ExtractValue("\\$\\(\"form\\[name='MainForm'] input\\[name='{0}']\"\\)\\.val\\(\"[A-Za-z0-9_.]*\\\"\\);", settingsPage, "bcprg15to", "$(\"form[name='MainForm'] input[name='", "']\").val(\"", "\");");
      // Fixed to the string 2 on every call, like the other constant fields.
      Settings.Site = "2";
      // The last field read. Like every select, it stays empty when no option of cockpitftp is
      // marked selected on the page.
      Settings.Cockpitftp = ExtractValue("\\$\\(\"form\\[name='MainForm'] select\\[name='{0}'] option\\[value='[A-Za-z0-9_.]*'\\]\"\\).attr\\(\"selected\", \"selected\"\\);", settingsPage, "cockpitftp", "$(\"form[name='MainForm'] select[name='", "'] option[value='", "']\").attr(\"selected\", \"selected\");");

      // Returns the shared Settings object itself, not a copy.
      return Settings;
    }

    /// <summary>
    /// Builds a field-specific regex from the pattern and the first replace string, finds the first
    /// matching line in page, then removes each replace string from the matched text.
    /// replaceStrings must hold at least one entry, the field key, followed by the fixed text
    /// around the value. With no entries, indexing [0] throws.
    /// </summary>
    private static string ExtractValue(string regex, string page, params string[] replaceStrings)
    {
      // string.Format puts the key where {0} stands, and the patterns contain no other braces for
      // Format to interpret. The key is inserted unescaped, so it must use only characters that
      // are literal in a regex, as every key here does.
      var mainPattern = string.Format(CultureInfo.InvariantCulture, regex, replaceStrings[0]);
      // A new Regex is built and matched once per field read, 59 times per SetProgramNumber call.
      // It uses default options, so matching is case-sensitive.
      var reg = new Regex(mainPattern);
      // Match yields the first occurrence only. With no match its text is the empty string, which
      // passes through the removals unchanged and is returned.
      var value = reg.Match(page).ToString();
      // Each replace string is removed wherever it occurs in the matched text. Once the key and
      // the three fixed pieces are gone, only the value between the quotes remains.
      foreach (var r in replaceStrings)
      {
        // Ordinal comparison removes only exact character-for-character matches, independent of
        // the current culture.
        value = value.Replace(r, string.Empty, StringComparison.Ordinal);
      }

      // An empty result means either no matching line or an empty value on the page; the two cases
      // are not told apart.
      return value;
    }

  }

}
