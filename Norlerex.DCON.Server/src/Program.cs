/*
 * Starts the DCON server as a Windows Forms application. Static fields are set up when the class
 * is first used: folder and settings paths, and a licence provider shared by the verify thread and
 * the startup licence check. Main then sets DPI and rendering, applies the language from the
 * settings and logs startup. It writes the native AMS server DLL if it is missing, reads the ADS
 * port from the first argument and starts the licence check. It runs the server form only when
 * licensed or in demo mode, and logs shutdown on every exit path.
 */
using Norlerex.Common;
using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.DCON.Common;
using Norlerex.DCON.Common.Licence;
using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;
using Norlerex.DCON.Common.Licence.Threads;
using Norlerex.DCON.Server.Gui;
using Norlerex.DCON.Server.Infrastructure;
using Norlerex.DCON.Server.Properties;
using Norlerex.UI.Language;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.License.Core.Services.Licence.EzmAlgorithm;
using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;
using Norlerex.License.Core.Services.Persistence;
using Norlerex.License.Core.Services.Persistence.Default;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Norlerex.DCON.Server
{
    /// <summary>
    /// The main class of this application.
    /// </summary>
    static class Program
    {
        public static readonly string HelpFilePath = Path.Combine(Tools.ApplicationPath, "Help");

        public static readonly string AppDataFolder = Tools.ApplicationPath;

        public static readonly string PluginsFolder = Path.Combine(Tools.ApplicationPath, "Plugins");

        /// <summary>
        /// Static initializers run in textual order, so AppDataFolder must stay above this line and
        /// this line above Settings, which loads the file at type initialization.
        /// </summary>
        public static readonly string ApplicationSettingsFile = Path.Combine(AppDataFolder, "Settings.json");

        public static readonly ApplicationSettings Settings = ApplicationSettings.Load(ApplicationSettingsFile);

        /// <summary>
        /// Defines the [1 hour] interval to check the current licence.
        /// </summary>
        private const int VerifyLincenceInterval = 3600000;
        /// <summary>
        /// Local-user and system-wide folders are both given to the backup file provider and to the
        /// two persistence instances below.
        /// </summary>
        internal static readonly NorlerexFolders LocalUserFolders = NorlerexFolders.LocalApplicationData("DCON");
        internal static readonly NorlerexFolders SystemFolders = NorlerexFolders.SystemWide("DCON");

        internal static readonly ILicenceBackupFileProvider BackupFileProvider = new LicenceBackupFileProvider(LocalUserFolders, SystemFolders);

        internal static readonly DefaultLicenceProvider DefaultLicenceProvider = new DefaultLicenceProvider(
            new EzmLicenceService(new EzmV1LicenseAlgorithm()),
            new DefaultPersistence(LocalUserFolders),
            new DefaultPersistence(SystemFolders),
            new FeatureMapping(),
            new DefaultDateTimeProvider(),
            BackupFileProvider);


        /// <summary>
        /// Built with its own LicenceWindowDisplayer instance, separate from the shared
        /// LicenceWindowDisplayer field below, and with the one-hour interval in milliseconds (60 ×
        /// 60 × 1000 = 3600000).
        /// </summary>
        private static readonly VerifyLicenceThread VerifyLicenceThread = new VerifyLicenceThread(DefaultLicenceProvider, new LicenceWindowDisplayer(), VerifyLincenceInterval);

        internal static readonly LicenceWindowDisplayer LicenceWindowDisplayer = new LicenceWindowDisplayer();

        internal static readonly FeatureMapping FeatureMapping = new FeatureMapping();

        /// <summary>
        /// Declared after every field it consumes, because a reference to a later static field
        /// would still be null at this point.
        /// </summary>
        internal static readonly StartupLicence StartupLicence = new StartupLicence(DefaultLicenceProvider, VerifyLicenceThread, LicenceWindowDisplayer, FeatureMapping, BackupFileProvider);

        /// <summary>
		/// Kurzhinweis-Nummer für die Online-Hilfe.
		/// </summary>
        public const String HELPFILE_NUMMER = "014381";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //activate win7 high dpi support
            if (Environment.OSVersion.Version.Major >= 6)
            {
                WindowsScreen.SetProcessDpiAware();
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                // Language options are set before SetLanguage so that the switch uses them, and
                // logging is enabled before the startup message is written.
                LanguageSettings.Language = Settings.Language;
                LanguageSettings.LanguageFile = "Language.csv";
                LanguageSettings.Separator = ',';
                LanguageSettings.LoadFromDisk = false;
                LanguageSwitcher.SetLanguage(Settings.Language);
                ServerForm.WriteLogFile = true;

                WriteStartupMessageToLogfile();

                EnsureNativeAmsServerDll();

                // A malformed or out-of-range port throws here and is handled by the catch below,
                // so the form is never shown.
                var adsServerPort = DetermineAdsServerPortFromCommandLineArgs(args);

                Thread.CurrentThread.Name = "DCON GUI Thread";
                StartupLicence.Start();

                // When this is false, Main returns without a window, and the finally block still
                // logs the process end.
                if (StartupLicence.IsAdsServerLicencedOrInDemo())
                {
                    Application.Run(new ServerForm(adsServerPort));
                }

            }
            catch (Exception ex)
            {
                // The timestamp appears only in the message box and is not written to the log
                // lines below.
                DateTime localNow = DateTime.Now;
                string date = localNow.ToShortDateString() + " " + localNow.ToLongTimeString();

                Logger.LogError("[Main] Exception:" + ex.Message);
                Logger.LogError("[Main] Exception:" + ex.StackTrace);
                MessageBox.Show(date + ": [Main] Exception:" + ex.Message, AssemblyInfo.AssemblyProduct);
            }
            finally
            {
                WriteShutdownMessageToLogfile();
            }

        }

        /// <summary>
        /// Picks the 64-bit or 32-bit embedded bytes to match the running process. An existing file
        /// is left as it is, whatever its bitness. Main calls this before the ServerForm is
        /// constructed.
        /// </summary>
        private static void EnsureNativeAmsServerDll()
        {
            if (!File.Exists(Path.Combine(Tools.ApplicationPath, "TcAmsServer.dll")))
            {
                byte[] curByte;
                if (Environment.Is64BitProcess)
                {
                    curByte = ResourcesXP.TcAmsServer64;
                }
                else
                {
                    curByte = ResourcesXP.TcAmsServer32;
                }
                File.WriteAllBytes(Path.Combine(Tools.ApplicationPath, "TcAmsServer.dll"), curByte);
            }
        }

        /// <summary>
        /// Only the first argument is read, and the case of the key is ignored. For example,
        /// "Port=851" splits into "Port" and "851" and returns 851. Because the argument must be
        /// longer than six characters, "port=5" keeps the default, and "port=1=2" yields three
        /// parts and also keeps the default.
        /// </summary>
        private static ushort DetermineAdsServerPortFromCommandLineArgs(IList<string> args)
        {
            ushort adsServerPort = ServerForm.ADSServerPort;
            if (args.Count > 0 && args[0].Length > 6)
            {
                string compound = args[0];
                string[] parts = compound.Split('=');
                if (parts.Length == 2 && parts[0].ToLower(CultureInfo.CurrentCulture) == "port")
                {
                    // ToUInt16 throws for non-numeric text or values above 65535, such as
                    // "port=70000".
                    adsServerPort = Convert.ToUInt16(parts[1], CultureInfo.CurrentCulture);
                }
            }

            return adsServerPort;
        }

        private static void WriteStartupMessageToLogfile()
        {
            Logger.WriteProcessInfoToLogfile("------ Process Started ------");
            Logger.WriteProcessInfoToLogfile(" Path: " + AssemblyInfo.ExecutablePath);
            Logger.WriteProcessInfoToLogfile(" Version: " + AssemblyInfo.AssemblyVersion?.ToString());
            Logger.WriteProcessInfoToLogfile(" Date of Executable: " + AssemblyInfo.ExecutableDate);
            Logger.WriteProcessInfoToLogfile(" BuildType: " + (AssemblyInfo.IsAssemblyDebugBuild ? "DEBUG" : "Release"));
            Logger.WriteProcessInfoToLogfile(" Machine Name: " + Environment.MachineName);
        }

        /// <summary>
        /// Called from Main's finally block, so it also runs after an exception or a refused
        /// licence.
        /// </summary>
        private static void WriteShutdownMessageToLogfile()
        {
            Logger.WriteProcessInfoToLogfile("------ Process End ------");
        }
    }
}
