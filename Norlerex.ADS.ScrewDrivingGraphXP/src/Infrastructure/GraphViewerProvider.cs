/*
 * Finds the newer viewer's executable from its uninstall entry in HKLM, first under the normal
 * uninstall key and then under the WOW6432Node key. It takes the entry's InstallLocation and
 * appends the exe name. When neither key yields a location, it falls back to a "Norlerex
 * GraphViewer" folder next to the application's folder.
 */
using System.IO;
using Microsoft.Win32;

namespace Norlerex.ADS.ScrewDrivingGraphXP.Infrastructure
{
    static class GraphViewerProvider
    {
        const string UninstallRegKey32Bit = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        const string UninstallRegKey64Bit = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        const string GraphViewerUninstallEntry = "NORLEREX GraphViewer_is1";
        internal const string GraphViewerUiExe = "Norlerex.GraphViewer.Ui.exe";

        public static string GetExecutablePath()
        {
            using (var uninstallFolder = Registry.LocalMachine.OpenSubKey( UninstallRegKey32Bit ))
            {
                if (GetInstallLocation( uninstallFolder, out string installLocation ))
                    return Path.Combine( installLocation, GraphViewerUiExe );
            }

            using (var uninstallFolder = Registry.LocalMachine.OpenSubKey( UninstallRegKey64Bit ))
            {
                if (GetInstallLocation( uninstallFolder, out string installLocation ))
                    return Path.Combine( installLocation, GraphViewerUiExe );
            }

            // With a directory part of C:\App, the fallback resolves to C:\Norlerex
            // GraphViewer\Norlerex.GraphViewer.Ui.exe. No existence check is made here; callers
            // use File.Exists.
            var ownerDir = Path.GetDirectoryName( Common.Tools.ApplicationPath );
            var path = Path.Combine( ownerDir, @"..\Norlerex GraphViewer\" + GraphViewerUiExe );
            return Path.GetFullPath( path );
        }

        /// <summary>
        /// Returns true only when the entry exists and has an InstallLocation value;
        /// otherwise false, so the caller tries the next location.
        /// </summary>
        private static bool GetInstallLocation( RegistryKey uninstallFolder, out string installLocation )
        {
            installLocation = string.Empty;
            var entry = uninstallFolder?.OpenSubKey( GraphViewerUninstallEntry );
            if (entry == null)
                return false;

            // A value of a non-string type also gives null, so that entry is treated as having no
            // location.
            installLocation = entry.GetValue("InstallLocation") as string;
            return installLocation != null;
        }
    }
}
