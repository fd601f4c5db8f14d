using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Abstractions;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup.Model;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.AST12.XP.Helper
{
    /// <summary>What the AST12 data objects share when they work on the REST services.</summary>
    internal static class RestHelper
    {
        /// <summary>Replaces the entries with the items the service lists, keyed by their lowercase key; on failure they stay.</summary>
        public static void LoadEntries<T>(Dictionary<string, object> entries, Func<Task<List<T>>> load, Func<T, string> key)
        {
            try
            {
                var items = load().GetAwaiter().GetResult();
                entries.Clear();
                items.ForEach(item => entries[key(item).ToLower(CultureInfo.InvariantCulture)] = item);
            }
            catch (Exception ex)
            {
                Logger.LogError("[AST12] Load->" + ex.Message);
            }
        }

        /// <summary>A restore request carrying the backup file (name and bytes); the caller picks the parts.</summary>
        public static RestorePartsRequested RestoreRequestFor(IFileSystem fileSystem, string path) => new RestorePartsRequested
        {
            BackupFileName = fileSystem.Path.GetFileName(path),
            BackupFileBytesString = Convert.ToBase64String(fileSystem.File.ReadAllBytes(path))
        };
    }
}
