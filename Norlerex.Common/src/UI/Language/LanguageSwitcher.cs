/*
 * Translates WinForms user interfaces and single strings into a selected language, using a
 * delimited text table. The nested LanguageTexts singleton loads that table once, from an embedded
 * resource or a file, into two DataTables: one keyed by numeric id and one keyed by text key. It
 * picks the language column from LanguageSettings.Language. The static methods walk a form or
 * control tree, take each text from its .resx entry or its saved original, and replace every
 * @TEXT_ key in it through TranslateInternal. SetLanguage changes the setting, reselects the
 * column and the thread cultures, then raises LanguageHasChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Norlerex.Common;
using Microsoft.VisualBasic.FileIO;

namespace Norlerex.UI.Language
{
    public partial class LanguageSwitcher
    {
        public delegate void LanguageChangedHandler();

        /// <summary>
        /// The nested LanguageTexts class has its own CultureName field, which hides this one;
        /// every column lookup in LanguageTexts reads the nested field.
        /// </summary>
        public static string CultureName;

        /// <summary>
        /// Raised only by SetLanguage, after the text column and the cultures have been reselected,
        /// on the thread that called SetLanguage.
        /// </summary>
        public static event LanguageChangedHandler LanguageHasChanged;

        /// <summary>
        /// This initializer runs when the class is first used, and it creates the singleton then.
        /// If LanguageSettings.LanguageFile is still empty, the constructor's exception surfaces as
        /// a TypeInitializationException on that first use.
        /// </summary>
        private static LanguageTexts texts = LanguageTexts.Instance;

        /// <summary>
        /// Captured once and used only to check that a two-letter code names a known culture before
        /// a CultureInfo is built from it; an unknown code falls back to English instead of
        /// throwing.
        /// </summary>
        private static CultureInfo[] allCultures =
            CultureInfo.GetCultures(CultureTypes.NeutralCultures | CultureTypes.InstalledWin32Cultures);

        /// <summary>
        /// Translate Text to selected Language
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string TranslateText(string text)
        {
            // The text changes only if it holds @TEXT_ keys; otherwise the input comes back as
            // given. Example: "@TEXT_Save." becomes the Save translation followed by ".".
            TranslateInternal(ref text);

            return text;
        }

        /// <summary>
        /// Translate String (without @parameter) to selected Language
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string Translate(string text)
        {
            // A leading @ is dropped, so "@TEXT_Ok" and "TEXT_Ok" find the same row. The whole
            // string is treated as one key, and embedded keys are not searched for, unlike
            // TranslateText.
            if (text.StartsWith("@")) text = text.Substring(1);
            // GetLangText returns "*" plus the key when the key is not in the table, so a missing
            // key comes back marked, as in "*TEXT_Ok". Only a null or empty result falls back to
            // the input without its @.
            string tra = texts.GetLangText(text);
            if (string.IsNullOrEmpty(tra)) return text;

            return tra;
        }

        /// <summary>
        /// Retrieve a list of available languages
        /// </summary>
        /// <returns></returns>
        public static string[] GetLangauges()
        {
            // Lists every column header of the file in file order, including the first two (id and
            // key) columns. Positions match GetLanguageIdentifiers.
            return texts.AvailableLangs;
        }

        /// <summary>
        /// Retrieve a list of language identifiers (ISO-2-letters)
        /// </summary>
        /// <returns></returns>
        public static string[] GetLanguageIdentifiers()
        {
            // Taken from the file's second line, one entry per column, so the identifier at index
            // i belongs to the header at the same index.
            return texts.AvailableLangIdentifiers;
        }

        public static void SetLanguage(string twoLetterIsoID)
        {
            LanguageSettings.Language = twoLetterIsoID;
            // Reinit resets the calling thread's cultures and picks the new text column. It does
            // not reload the file, so the loaded table stays as it is.
            texts.Reinit();

            // Handlers run after the column switch, so a handler that calls Translate already gets
            // the new language.
            if (LanguageHasChanged != null)
                LanguageHasChanged();
        }
        public static void SetThreadCulture()
        {
            // An empty setting leaves the culture untouched; SetApplicationCulture has no such
            // check.
            if (string.IsNullOrEmpty(LanguageSettings.Language)) return;
            try
            {
                IEnumerable<CultureInfo> exact;
                exact = allCultures.Where(ci => ci.TwoLetterISOLanguageName == LanguageSettings.Language);
                // Only CurrentCulture, which drives number and date formatting, changes here; the
                // UI culture is left to SetApplicationCulture. Any exception while building the
                // culture is swallowed, and the old culture stays.
                if (exact.Count() > 0)
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(LanguageSettings.Language);
                }
                else
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en");
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sets the keyboard/inputlanguage
        /// </summary>
        /// <returns></returns>
        public static bool SetInputLanguage()
        {
            IEnumerable<CultureInfo> exact;
            // This is the same culture check as in SetThreadCulture. A code that no culture knows
            // skips the keyboard search and returns false.
            exact = allCultures.Where(ci => ci.TwoLetterISOLanguageName == LanguageSettings.Language);
            if (exact.Any())
            {
                CultureInfo foundByISO = new CultureInfo(LanguageSettings.Language);
                List<string> s = new List<string>();

                // Picks the first installed keyboard layout whose language has the selected
                // two-letter code; the region is not compared, so any German layout satisfies
                // "de".
                foreach (InputLanguage l in InputLanguage.InstalledInputLanguages)
                {
                    if (l.Culture.TwoLetterISOLanguageName != LanguageSettings.Language) continue;
                    InputLanguage.CurrentInputLanguage = l;
                    return true;
                }
                // With a debugger attached, Debugger.Break fires when a match falls through to
                // this point, and then again on the line below before false is returned.
                if (Debugger.IsAttached) Debugger.Break();
            }
            if (Debugger.IsAttached) Debugger.Break();
            return false;
        }

        public static void SetApplicationCulture()
        {
            try
            {
                IEnumerable<CultureInfo> exact;
                exact = allCultures.Where(ci => ci.TwoLetterISOLanguageName == LanguageSettings.Language);
                // CurrentCulture and CurrentUICulture both get the same culture, so formatting and
                // resource lookup follow the selected language. A code no culture knows, or an
                // empty setting, gives English. Only the calling thread is changed.
                if (exact.Any())
                {
                    CultureInfo foundByISO = new CultureInfo(LanguageSettings.Language);
                    Thread.CurrentThread.CurrentCulture = foundByISO;
                    Thread.CurrentThread.CurrentUICulture = foundByISO;
                }
                else
                {
                    CultureInfo foundByISO = new CultureInfo("en");
                    Thread.CurrentThread.CurrentCulture = foundByISO;
                    Thread.CurrentThread.CurrentUICulture = foundByISO;
                }
            }
            catch (Exception) { }
        }

        public static void Translate(Form form)
        {
            // This form always resets the thread cultures; call the two-argument form with false
            // to keep them.
            Translate(form, true);
        }

        public static void Translate(Form form, bool changeThreadLanguage)
        {
            // Reinit runs first, so both the thread UI culture and the text column are current
            // before any lookup. The ResourceManager uses that UI culture to pick localized .resx
            // values.
            texts.Reinit(changeThreadLanguage);
            // A form is read with a plain ResourceManager for its type, while user controls and
            // other controls use ComponentResourceManager. Both read "<name>.Text" entries the
            // same way.
            var manager = new ResourceManager(form.GetType());
            // The menu strip and the context strip are passed separately from the form;
            // ApplyResourceToControl returns at once when either one is null.
            ApplyResourceToControl(manager, form.MainMenuStrip);
            ApplyResourceToControl(manager, form.ContextMenuStrip);
            ApplyResourceToControl(manager, form);
            InternalTranslateText(manager, form);
            // Frees the resource sets loaded for this pass; every call builds a new manager.
            manager.ReleaseAllResources();
        }

        public static void Translate(UserControl contr)
        {
            Translate(contr, true);
        }

        public static void Translate(UserControl contr, bool changeThreadLanguage)
        {
            texts.Reinit(changeThreadLanguage);
            var manager = new ComponentResourceManager(contr.GetType());
            ApplyResourceToControl(manager, contr);
            InternalTranslateText(manager, contr);
            manager.ReleaseAllResources();
        }

        public static void Translate(Control con)
        {
            Translate(con, true);
        }

        public static void Translate(Control con, bool changeThreadLanguage)
        {
            texts.Reinit(changeThreadLanguage);
            var manager = new ComponentResourceManager(con.GetType());
            ApplyResourceToControl(manager, con);
            InternalTranslateText(manager, con);
            manager.ReleaseAllResources();
        }

        /// <summary>
        /// Walks the child tree depth first: each child's own children are handled before the
        /// child's text. After the children come the control's tool-strip items and list-view
        /// columns. The control passed in does not get its text translated here; the Translate
        /// methods do that themselves.
        /// </summary>
        private static void ApplyResourceToControl(ResourceManager resources, Control control)
        {
            if (control == null) return;
            foreach (Control c in control.Controls)
            {
                try
                {
                    // Controls from Norlerex namespaces that have children are translated with
                    // their own resource manager, not the parent form's.
                    if (c.GetType().Namespace.StartsWith("Norlerex.") && c.Controls.Count > 0) //Only AD1522/AD1532 Controls.
                    {
                        // Translate(Control) calls Reinit(true) again, so the thread cultures are
                        // reset once for each such nested container.
                        Translate(c);
                        continue;
                    }
                    ApplyResourceToControl(resources, c);
                    InternalTranslateText(resources, c);
                }
                catch (Exception ex)
                {
                    // A failure on one child is only written to the console, and its siblings are
                    // still processed.
                    Console.Write("Languageswitcher->Exception: '{0}:{1}'\n", c.Name, ex.Message);
                }
            }

            // StatusStrip and MenuStrip derive from ToolStrip, so the cast holds for all three.
            // Only the strip's top-level items are translated, not their drop-down items.
            if (control is StatusStrip || control is MenuStrip || control is ToolStrip)
            {
                ToolStrip toolStrip = (ToolStrip)control;
                foreach (object s in toolStrip.Items)
                {
                    InternalTranslateText(resources, s);
                }
            }

            var lv = control as ListView;
            if (lv == null) return;
            // Column headers are looked up under "<column name>.Text". A value is written only
            // when it held at least one @TEXT_ key, so plain resource text leaves the header
            // unchanged.
            for (int i = 0; i < lv.Columns.Count; i++)
            {
                ColumnHeader area = lv.Columns[i];
                string resValue = resources.GetString(area.Name + ".Text");
                if (string.IsNullOrEmpty(resValue)) continue;
                if (!TranslateInternal(ref resValue)) continue;
                area.Text = resValue;
            }
        }

        /// <summary>
        /// Handles two kinds of object, Control and ToolStripItem, and ignores anything else. For
        /// each one, a resource entry "&lt;Name&gt;.Text" takes precedence; without such an entry,
        /// the text comes from the string kept in Tag.
        /// </summary>
        private static void InternalTranslateText(ResourceManager resources, object cntrl)
        {
            Control c = cntrl as Control;
            if (c != null)
            {
                string resValue = null;
                try
                {
                    // A missing resource or resource file throws here; the exception is swallowed
                    // and treated as no entry.
                    resValue = resources.GetString(c.Name + ".Text");
                }
                catch { }
                if (string.IsNullOrEmpty(resValue))
                {
                    // On the first pass the untranslated text, keys included, is saved in Tag.
                    // Later passes translate from Tag rather than from the already translated
                    // text, so switching language again still finds the keys. DisplayText is
                    // preferred over Text when the control has it.
                    if (c.Tag == null || (c.Tag is string && (string) c.Tag == string.Empty))
                    {
                        if (c.HasProperty("DisplayText"))
                            c.Tag = c.GetPropValue("DisplayText");
                        else if (c.HasProperty("Text"))
                            c.Tag = c.Text;
                    }

                    // A Tag holding anything other than a string is left alone, and the control's
                    // text is then not touched.
                    if (c.Tag != null && c.Tag.GetType() == typeof (string))
                    {
                        resValue = c.Tag as string;
                        if (!string.IsNullOrEmpty(resValue))
                        {
                            if (TranslateInternal(ref resValue))
                            {
                                if (c.HasProperty("DisplayText"))
                                    c.SetPropValue("DisplayText", resValue);
                                else if (c.HasProperty("Text"))
                                    c.Text = resValue;
                            }
                        }
                    }
                }
                else
                {
                    // Resource text is assigned only when it contained a key; plain .resx text is
                    // not written here.
                    if (TranslateInternal(ref resValue)) c.Text = resValue;
                }
            }
            else
            {
                ToolStripItem i = cntrl as ToolStripItem;
                if (i != null)
                {
                    string resValue = null;
                    try
                    {
                        resValue = resources.GetString(i.Name + ".Text");
                    }
                    catch { }
                    if (string.IsNullOrEmpty(resValue))
                    {
                        // Unlike a control's Tag, an item's Tag is filled only when it is null. An
                        // empty-string Tag stays empty, and the item's text is then not
                        // translated.
                        if (i.Tag == null)
                        {
                            if (i.HasProperty("DisplayText"))
                                i.Tag = i.GetPropValue("DisplayText");
                            else if (i.HasProperty("Text"))
                                i.Tag = i.Text;
                        }

                        if (i.Tag != null && i.Tag.GetType() == typeof (string))
                        {
                            resValue = i.Tag as string;
                            if (!string.IsNullOrEmpty(resValue))
                            {
                                if (TranslateInternal(ref resValue))
                                {
                                    if (i.HasProperty("DisplayText"))
                                        i.SetPropValue("DisplayText", resValue);
                                    else if (i.HasProperty("Text"))
                                        i.Text = resValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (TranslateInternal(ref resValue)) i.Text = resValue;
                    }

                    if (string.IsNullOrEmpty(i.ToolTipText)) return;

                    // A tooltip that holds a key is translated, and the result is also copied into
                    // ToolTipTag when the item has that property. Any other non-empty tooltip is
                    // replaced by the item's Text, which has already been translated above.
                    if (i.ToolTipText.Contains("@TEXT_"))
                    {
                        string str = i.ToolTipText;
                        if (!TranslateInternal(ref str)) return;
                        i.ToolTipText = str;
                        if (i.HasProperty("ToolTipTag"))
                            i.SetPropValue("ToolTipTag", str);
                    }
                    else
                    {
                        i.ToolTipText = i.Text;
                    }
                }
            }
        }

        // Pattern: (?:@(TEXT_(?:\w|[-_#])+))(.|\n|$)
        // http://gskinner.com/RegExr/?2umak
        private static readonly Regex rg = new Regex(@"(?:@(TEXT_(?:\w|[-_#])+))(.|\n|$)");

        /// <summary>
        /// formats the result back into the original string (with @)
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>

        private static bool TranslateInternal(ref string text)
        {
            // Returns true only when at least one key was replaced; callers use that to decide
            // whether to write the text back. Null or empty text returns false at once.
            if (string.IsNullOrEmpty(text)) return false;

            bool stringManipulated = false;
            // Each pass translates the first @TEXT_ key found. A key with no lookup result is
            // written back without its @, so it does not match again on the next pass.
            while (rg.IsMatch(text))
            {
                stringManipulated = true;
                // Group 1 is the key without @: TEXT_ followed by letters, digits, _, - or #.
                // Group 2 is the single character after the key, or nothing at the end of the
                // text, and it is put back after the translation. Example: in "Save @TEXT_File!"
                // group 1 is "TEXT_File" and group 2 is "!".
                var m = rg.Match(text);
                string tra = texts.GetLangText(m.Groups[1].Value);
                if (string.IsNullOrEmpty(tra)) tra = m.Groups[1].Value;
                // String.Replace swaps every identical occurrence of the key plus its following
                // character in one pass, so repeated keys are translated together. A key missing
                // from the table comes back from GetLangText as "*TEXT_..." and is written with
                // that star.
                text = text.Replace(m.Groups[0].Value, tra + m.Groups[2].Value);
            }
            return stringManipulated;
        }

        /// <summary>
        /// Append translation file to existing translation table.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="separator"></param>
        /// <param name="fromDisk"></param>
        /// <returns></returns>
        public static bool AppendTranslationfile(string path, char separator, bool fromDisk)
        {
            // GetCallingAssembly is the assembly that called this method. Its embedded resources,
            // or its folder when fromDisk is true, are searched for the file.
            Assembly callingAssembly = Assembly.GetCallingAssembly();
            return texts.AppendDatatable(callingAssembly, path, separator, fromDisk);
        }

        private static Stream GetResourcStreamFromAssembly(string path, Assembly asmbly)
        {
            string resource = string.Empty;

            // Uses the first resource name that contains path after its first character; a name
            // starting with path is skipped. Example: path "Lang.csv" matches
            // "App.Resources.Lang.csv" but not a resource named just "Lang.csv".
            string[] names = asmbly.GetManifestResourceNames();
            foreach (var name in names)
            {
                if (name.IndexOf(path) <= 0) continue;
                resource = name;
                break;
            }

            // When nothing matches, this throws, so a missing embedded table stops loading with an
            // exception rather than a null stream.
            if (resource == string.Empty)
            {
                throw new Exception(
                    string.Format(
                        "[LanguageTexts.GetResourcStreamFromAssembly] Error: The Ressource '{0}' was not found in the Assembly: Translation not possible! ",
                        path));
            }
            return asmbly.GetManifestResourceStream(resource);
        }
    }

    public partial class LanguageSwitcher
    {
        /// <summary>
        /// Holds the loaded translation table as a lazily created singleton. m_LanguageTexts is
        /// keyed by the numeric first column and serves GetLangString. m_LanguageIDTexts is a copy
        /// keyed by the text in the second column and serves GetLangText and GetTextByID.
        /// CultureName names the column both tables are read from.
        /// </summary>
        private sealed class LanguageTexts
        {
            /// <summary>
            /// Each lock guards one thing: syncRoot guards creation of the singleton,
            /// InitializationLockObject guards Initialize, and DTReadWriteLock guards
            /// LoadDataTable. Lookups take no lock.
            /// </summary>
            private static readonly object syncRoot = new object();
            private static readonly object InitializationLockObject = new object();
            private static readonly object DTReadWriteLock = new object();

            #region members

            /// <summary>
            /// Header of the language column that lookups read, such as "Deutsch";
            /// setLanguageString sets it.
            /// </summary>
            private string CultureName;
            private string[] m_availLangs;
            private string[] m_availLangIdentifiers;
            private DataTable m_LanguageTexts; //Read-Only Table!
            private DataTable m_LanguageIDTexts; //Read-Only Table!
            private bool m_initialized;

            public string[] AvailableLangs
            {
                get { return m_availLangs; }
            }

            public string[] AvailableLangIdentifiers
            {
                get { return m_availLangIdentifiers; }
            }

            /// <summary>
            /// Counts every column, including the id and key columns, so it is two more than the
            /// number of text columns after them.
            /// </summary>
            public int LanguageCount
            {
                get { return m_LanguageTexts.Columns.Count; }
            }

            #endregion

            #region singleton

            /// <summary>
            /// Declared volatile so that the unlocked null check in Instance sees a fully built
            /// object once another thread has stored it.
            /// </summary>
            private static volatile LanguageTexts instance;

            public static LanguageTexts Instance
            {
                get
                {
                    // Double-checked locking. The outer check skips the lock once the instance
                    // exists; the inner check stops two threads that both saw null from building
                    // two instances.
                    if (instance == null)
                    {
                        lock (syncRoot)
                        {
                            if (instance == null) instance = new LanguageTexts();
                        }
                    }
                    return instance;
                }
            }
            #endregion

            /// <summary>
            /// Matches an escape written in the file as a backslash, u and four hex digits; group 1
            /// holds the digits.
            /// </summary>
            private readonly Regex UniCodeRegex = new Regex(@"\\u([0-9A-Fa-f]{4})");

            private LanguageTexts()
            {
                if (string.IsNullOrEmpty(LanguageSettings.LanguageFile))
                    throw new Exception(
                        "LanguageSettings.LanguageFile has to be set before a call to the LanguageTexts class.");
                Initialize();
            }

            public void Reinit()
            {
                Reinit(true);
            }

            /// <summary>
            /// Passing false only reselects the text column from LanguageSettings.Language and
            /// leaves the thread cultures alone.
            /// </summary>
            public void Reinit(bool changeThreadLanguage)
            {
                if (changeThreadLanguage)
                {
                    SetThreadCulture();
                    SetApplicationCulture();
                }
                setLanguageString();
            }

            /// <summary>
            /// loads the languages-datatable
            /// </summary>
            /// <param name="path"></param>
            /// <param name="separator"></param>
            /// <param name="fromDisk"></param>
            /// <returns></returns>
            private DataTable LoadDataTable(string path, char separator, bool fromDisk)
            {
                DataTable result = null;
                // Returns null for an empty path or a missing disk file; a missing embedded
                // resource throws instead.
                if (string.IsNullOrEmpty(path)) return null;
                lock (DTReadWriteLock)
                {
                    // Embedded tables are looked up in the entry assembly, while AppendDatatable
                    // searches the assembly it is given.
                    Assembly entryAssembly = Assembly.GetEntryAssembly();
                    Stream fl = null;
                    if (!fromDisk)
                    {
                        fl = GetResourcStreamFromAssembly(path, entryAssembly);
                    }
                    else
                    {
                        // A relative path is resolved against the application base directory;
                        // Path.Combine keeps an absolute path as it is.
                        string dir = AppDomain.CurrentDomain.BaseDirectory;
                        dir = Path.Combine(dir, path);
                        if (File.Exists(dir))
                            fl = new FileStream(dir, FileMode.Open, FileAccess.Read);
                    }

                    int count = 0;
                    // fl is null only when a disk file is missing, and then null is returned with
                    // no table.
                    if (fl != null)
                    {
                        result = new DataTable {CaseSensitive = LanguageSettings.CaseSensitive};
                        try
                        {
                            using (TextFieldParser parser = new TextFieldParser(fl))
                            {
                                parser.SetDelimiters(Convert.ToString(separator));
                                parser.HasFieldsEnclosedInQuotes = true;

                                // Process column names
                                var fields = parser.ReadFields();
                                // The first line gives the headers, for example
                                // "Id;Key;English;Deutsch" with ';' as separator. Column 0 holds
                                // unsigned numbers, and columns 0 and 1 must be unique. Every
                                // column is ReadOnly, which still lets rows be added but not
                                // edited afterwards.
                                foreach (string c in fields)
                                {
                                    DataColumn Namecol = new DataColumn(c.Trim(), (count == 0) ? typeof (uint) : typeof (string))
                                    {
                                        Unique = (count == 0 || count == 1) ? true : false,
                                        ReadOnly = true
                                    };
                                   
                                    result.Columns.Add(Namecol);
                                    count++;
                                }

                                //get and memorize all available languages
                                fields = parser.ReadFields();
                                // The second line gives one language identifier per column, stored
                                // by position. Under the header above, "id;key;en;de" ties "de" to
                                // "Deutsch" at index 3.
                                m_availLangIdentifiers = new string[fields.Length];
                                count = 0;
                                foreach (string l in fields)
                                {
                                    m_availLangIdentifiers.SetValue(l.Trim(), count);
                                    count++;
                                }

                                // Process values
                                count = 0;
                                // Each data line is trimmed field by field and then added. A line
                                // that breaks a column rule, such as a repeated id or key, a
                                // non-numeric id or too many fields, is counted and skipped, and
                                // loading goes on.
                                while (!parser.EndOfData)
                                {
                                    try
                                    {
                                        // Get record
                                        fields = parser.ReadFields();
                                        for (int i = 0; i < fields.Length; i++)
                                        {
                                            string tx = fields[i];
                                            fields[i] = tx.Trim();
                                        }

                                        try
                                        {
                                            result.Rows.Add(fields);
                                        }
                                        catch (Exception)
                                        {
                                            count++;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Runs even when parsing throws, so the file or resource stream is not
                            // left open.
                            fl.Close();
                            fl = null;
                        }
                    }
                }
                return result;
            }

            /// <summary>
            /// Merges a second file of the same layout into both loaded tables. Headers from the
            /// third column on, and the whole identifier line, must equal the loaded ones;
            /// otherwise false is returned before any row is added.
            /// </summary>
            public bool AppendDatatable(Assembly asmbly, string path, char separator, bool fromDisk)
            {
                bool result = false;
                if (string.IsNullOrEmpty(path))
                    return result;

                Stream fl = null;
                if (!fromDisk)
                    fl = GetResourcStreamFromAssembly(path, asmbly);
                else
                {
                    // Location may carry a "file:" prefix, which is stripped before the assembly's
                    // directory is taken.
                    string dir = asmbly.Location
                        .Replace(@"file:\", "")
                        .Replace(@"file:///", "");
                    dir = Path.GetDirectoryName(dir);
                    dir = Path.Combine(dir, path);
                    if (File.Exists(dir))
                        fl = new FileStream(dir, FileMode.Open, FileAccess.Read);
                }

                if (fl == null) return result;

                int count = 0;
                try
                {
                    using (TextFieldParser parser = new TextFieldParser(fl))
                    {
                        parser.SetDelimiters(Convert.ToString(separator));
                        parser.HasFieldsEnclosedInQuotes = true;

                        // Process column names
                        var fields = parser.ReadFields();
                        // The first two headers are not compared, so the appended file may name
                        // its id and key columns differently.
                        for (int i = 2; i < m_LanguageTexts.Columns.Count; i++)
                        {
                            DataColumn namecol = m_LanguageTexts.Columns[i];
                            string resNameSample  = fields[i];
                            if (namecol.ColumnName != resNameSample) return false;
                        }

                        //get and memorize all available languages
                        fields = parser.ReadFields();
                        if (fields == null || fields.Length != m_availLangIdentifiers.Length)
                            return false;

                        for (int i = 0; i < fields.Length; i++)
                        {
                            string resNameSample = fields[i];
                            if (resNameSample != m_availLangIdentifiers[i])
                                return false;
                        }

                        // The maximum is taken over the first column, whatever its header name.
                        uint maxId = Convert.ToUInt32(m_LanguageTexts.Compute("Max([" + m_LanguageTexts.Columns[0].ColumnName.Replace("\\", "\\\\").Replace("]", "\\]") + "])", string.Empty));
                        count = 0;
                        while (!parser.EndOfData)
                        {
                            try
                            {
                                fields = parser.ReadFields();
                                for (int i = 0; i < fields.Length; i++)
                                {
                                    string tx = fields[i];
                                    fields[i] = tx.Trim();
                                }

                                try
                                {
                                    uint appendedId = Convert.ToUInt32(fields[0]);
                                    // Ids at or below the largest loaded id are shifted up by that
                                    // maximum. Example: with maxId 500, appended id 3 becomes 503,
                                    // while 650 stays 650.
                                    if (appendedId <= maxId) fields[0] = Convert.ToString(maxId + appendedId);

                                    // A key already present is skipped, so loaded texts take
                                    // precedence over appended ones; a key repeated within the
                                    // appended file is kept only the first time.
                                    if (m_LanguageIDTexts.Rows.Find(fields[1]) != null) continue;
                                    
                                    // The row goes into both tables, so lookups by id and by key
                                    // both find it. A row that throws here, for example on a
                                    // non-numeric id, is dropped by the empty catch below.
                                    m_LanguageTexts.Rows.Add(fields);
                                    m_LanguageIDTexts.Rows.Add(fields);
                                    count++;
                                }
                                catch (Exception)
                                {
                                }
                                // result becomes true once any data line has been read, even if
                                // every line was then skipped.
                                result = true;
                            }
                            catch (Exception)
                            { }
                        }
                    }
                }
                finally
                {
                   fl.Close();
                   fl = null;
                }
                return result;
            }

            /// <summary>
            /// Chooses the column header that lookups read and stores it in CultureName. A code
            /// found in the identifier line at a position after the first maps to the header at
            /// that position. Otherwise a fixed list of two-letter codes maps to built-in names,
            /// and any other code selects "English".
            /// </summary>
            private string setLanguageString()
            {
                string lng = LanguageSettings.Language;
                // No language set selects English without consulting the file.
                if (string.IsNullOrEmpty(lng))
                {
                    lng = "en";
                    CultureName = "English";
                    return lng;
                }

                int index = AvailableLangIdentifiers == null ? -1 : Array.IndexOf(AvailableLangIdentifiers, lng);
                // Example: with identifiers "id;key;en;de" and headers "Id;Key;English;Deutsch",
                // "de" is found at index 3, so CultureName becomes "Deutsch".
                if (index > 0)
                {
                    lng = AvailableLangs[index];
                    foreach (string c in m_availLangs)
                    {
                        if (string.Compare(c, lng, StringComparison.OrdinalIgnoreCase) != 0) continue;
                        CultureName = lng;
                        return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                    }
                }

                string cn = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

                // These names are used only as column headers, so a code reaching this list
                // translates only if the file has a column with exactly that name.
                if (lng == "de")
                {
                    CultureName = "Deutsch";
                }
                else if (lng == "en")
                    CultureName = "English";
                else if (lng == "it")
                    CultureName = "Italiano";
                else if (lng == "fr")
                    CultureName = "Français";
                else if (lng == "sv")
                    CultureName = "Svenska";
                else if (lng == "pt")
                    CultureName = "Português";
                else if (lng == "es")
                    CultureName = "Español";
                else if (lng == "sl")
                    CultureName = "Slovenšcina";
                else if (lng == "pl")
                    CultureName = "Polski";
                else if (lng == "fi")
                    CultureName = "Suomi";
                else if (lng == "nl")
                    CultureName = "Nederland";
                else if (lng == "cs")
                    CultureName = "Cesky";
                else if (lng == "ro")
                    CultureName = "Româna";
                else
                {
                    lng = "en";
                    CultureName = "English";
                }
                return lng;
            }

            /// <summary>
            /// Runs under its lock. It loads the table, copies it and sets the two primary keys,
            /// then fills m_availLangs and selects the column. If loading yields null, it logs and
            /// returns before m_initialized is set, so GetLangString calls it again later.
            /// </summary>
            private void Initialize()
            {
                lock (InitializationLockObject)
                {
                    if (!m_initialized)
                    {
                        char seperator = LanguageSettings.Separator;
                        // A zero separator in the settings means ';'.
                        if (seperator == (char) 0)
                            seperator = ';';
                        string tlf = LanguageSettings.LanguageFile;
                        if (LanguageSettings.LoadFromDisk)
                        {
                            // A file name without a backslash is taken relative to the application
                            // path; any other name is used as given. A missing file only trips
                            // Debug.Assert in debug builds, and LoadDataTable then returns null.
                            if (!tlf.Contains(@"\"))
                                tlf = Path.Combine(Norlerex.Common.Tools.ApplicationPath, LanguageSettings.LanguageFile);
                            if(!File.Exists(tlf))
                                Debug.Assert(File.Exists(tlf));
                        }

                        m_LanguageTexts = LoadDataTable(tlf, seperator, LanguageSettings.LoadFromDisk);
                        if (m_LanguageTexts == null)
                        {
                            FormFunctions.LoggerItemAddEx("Translation file not found or is not loadable!", LogMessageType.Error);
                            return;
                        }

                        m_LanguageTexts.TableName = "LanguageText";

                        // The copy is made before either primary key is set, so each table gets
                        // its own key: the id in m_LanguageTexts and the text key in
                        // m_LanguageIDTexts.
                        m_LanguageIDTexts = m_LanguageTexts.Copy();

                        m_LanguageTexts.PrimaryKey = new[] { m_LanguageTexts.Columns[0] };
                        m_LanguageIDTexts.PrimaryKey = new[] { m_LanguageIDTexts.Columns[1] };
                    }

                    // Holds every header, including the first two, so its indexes stay aligned
                    // with m_availLangIdentifiers.
                    if (m_availLangs == null)
                        m_availLangs = new string[m_LanguageTexts.Columns.Count];
                    int count = 0;
                    foreach (DataColumn lang in m_LanguageTexts.Columns)
                    {
                        m_availLangs[count] = lang.ColumnName;
                        count++;
                    }
                    //Initialize available languages, set the thread language
                    setLanguageString();
                    m_initialized = true;
                }
            }

            /// <summary>
            /// Translates the text to langauge
            /// </summary>
            /// <param name="identifier">identifier (e.g. @TEXT_xxx)</param>
            /// <returns></returns>
            public string GetTextByID(string identifier)
            {
                if (m_LanguageIDTexts == null)
                    return identifier;

                try
                {
                    var row = m_LanguageIDTexts.Rows.Find(identifier);
                    if (row != null)
                    {
                        string res = (string) row[CultureName];

                        if (res != string.Empty)
                        {
                            // The file stores line breaks as the four characters backslash, r,
                            // backslash, n; they become a real CRLF here.
                            return res.Replace(@"\r\n", "\r\n");
                        }


                        string txt = (string)row["English"];
                        if (txt != string.Empty)
                        {
                            return txt.Replace(@"\r\n", "\r\n");
                        }

                        return identifier;
                    }
                }
                catch (Exception ex)
                {
                    // The message box is shown on a new thread so that it does not block the
                    // caller, which gets null at once.
                    new Thread(() =>
                    {
                        MessageBox.Show(ex.Message);
                    }).Start();
                }
                return null;
            }

            /// <summary>
            /// Translates the text to langauge
            /// </summary>
            /// <param name="identifier">identifier (e.g. @TEXT_xxx)</param>
            /// <returns></returns>
            public string GetLangText(string identifier)
            {
                // Returns, in order: the key itself when no table is loaded; the selected column's
                // text; the "English" column's text; then the key itself when both texts are
                // empty. It returns "*" plus the key when the key is not in the table, and null
                // when the lookup throws.
                if (m_LanguageIDTexts == null || m_LanguageTexts == null)
                    return identifier;

                try
                {
                    var row = m_LanguageIDTexts.Rows.Find(identifier);
                    if (row != null)
                    {
                        try
                        {
                            //check if text is available in selected language
                            string langtext = (string) row[CultureName];
                            if (langtext != string.Empty)
                            {
                                //check for unicodechars
                                ReplaceUniCodeChars(ref langtext);

                                return langtext.Replace(@"\r\n", "\r\n");
                            }


                            //use text from default language
                            string txt = (string) row["English"];
                            if (txt != string.Empty)
                            {
                                string formattedText = txt.Replace(@"\r\n", "\r\n");
                                var pos = txt.IndexOf("\\u");
                                if (pos >= 0)
                                {
                                    //there can possibly be unicode signs (e.g. \u26A1)
                                    //take a look at all chars and look for a unicode char
                                    ReplaceUniCodeChars(ref formattedText);

                                    //and replace others
                                    return formattedText.Replace(@"\r\n", "\r\n");
                                }

                                //no unicodes replace:
                                return formattedText;
                            }
                            return identifier;
                        }
                        catch (Exception)
                        {
                            //use text from default language
                            string txt = (string) row["English"];
                            // Reading the selected column can throw, for example when CultureName
                            // names no column or the cell is DBNull. The English text is then
                            // used, and an empty English text gives back the key.
                            if (txt == string.Empty) return identifier;

                            //there can possibly be unicode signs (e.g. \u26A1)
                            //take a look at all chars and look for a unicode char
                            ReplaceUniCodeChars(ref txt);

                            //and replace others

                            return txt.Replace(@"\r\n", "\r\n");
                        }
                    }
                    return "*" + identifier;
                }
                catch (Exception)
                {
                    
                }
                return null;
            }

            private void ReplaceUniCodeChars(ref string result)
            {
                //only if there are unicode chars
                while (UniCodeRegex.IsMatch(result))
                {

                    //if yes, replace these chars
                    var m = UniCodeRegex.Match(result);
                    string hexToChar = HexToChar(m.Groups[1].Value);
                    if (!string.IsNullOrEmpty(hexToChar))
                    {
                        result = result.Replace(m.Groups[0].Value, hexToChar);
                    }
                }
            }

            /// <summary>
            /// Four hex digits always fit a ushort, so the parse cannot overflow, and the result is
            /// one UTF-16 character.
            /// </summary>
            private static string HexToChar(string hex)
            {
                return new string(new[]
                {
                   (char)ushort.Parse(hex, System.Globalization.NumberStyles.HexNumber)
                });
            }

            /// <summary>
            /// Looks up by the numeric id in the first column, not by the text key.
            /// </summary>
            public string GetLangString(int nmbrToGet)
            {
                return GetLangString(Convert.ToString(nmbrToGet));
            }

            public string GetLangString(string nmbrToGet)
            {
                if (string.IsNullOrEmpty(nmbrToGet))
                    return string.Empty;

                // Loads on first use if the constructor's load failed; if loading fails again, the
                // id is returned as given.
                if (!m_initialized)
                {
                    Initialize();
                    if (m_LanguageIDTexts == null || m_LanguageTexts == null) return nmbrToGet;
                }

                // There is no English fallback here, unlike in GetLangText. An empty cell returns
                // the id, while a missing row, a missing column or a failing lookup returns "*"
                // plus the id, as in "*42".
                if (CultureName.Length != 0)
                {
                    if (!m_LanguageTexts.Columns.Contains(CultureName))
                    {
                        Console.Write("Languageswitcher::GetLangString -> Sprache '{0}' nicht gefunden", CultureName);
                    }
                    else
                    {
                        try
                        {
                            var row = m_LanguageTexts.Rows.Find(nmbrToGet);
                            if (row != null)
                            {
                                string txt = (string) row[CultureName];
                                if (txt != "") return txt;
                                return nmbrToGet;
                            }
                        }
                        catch { }
                    }
                }

                return "*" + nmbrToGet;
            }

            /// <summary>
            /// Maps a torque unit code to a label: codes 0, 1 and 2 give the three labels below,
            /// and any other value gives "?".
            /// </summary>
            public static string GetTorqueUnitLabel(ushort unit)
            {
                string txt = "?";
                switch (unit)
                {
                    case 0:
                        txt = "N•m";
                        break;
                    case 1:
                        txt = "ft•lb";
                        break;
                    case 2:
                        txt = "in•lb";
                        break;
                }
                return txt;
            }
        }
    }
}
