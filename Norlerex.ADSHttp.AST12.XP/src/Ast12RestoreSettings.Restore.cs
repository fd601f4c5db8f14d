using System;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DefaultSettings.Model;
using Norlerex.ADSHttp.AST12.XP.Helper;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.AST12.XP
{
    public partial class Ast12RestoreSettings
    {
        /// <summary>Sets the controller back to its factory settings, the network settings too unless they are to be kept.</summary>
        public override bool Restore(bool keepNetworkSettings) =>
            Run(() => DefaultSettingsService.RestoreDefaultSettings(new DefaultSetting { SetDefaultNetworkSettings = !keepNetworkSettings }).GetAwaiter().GetResult());

        /// <summary>Has the controller take one part of the backup file, or all of them (index 0).</summary>
        public override bool RestoreIndividual(string filePath, uint indexOffset)
        {
            if (!FileSystem.File.Exists(filePath))
            {
                return false;
            }
            var part = (RestorePart)indexOffset;
            return Run(() =>
            {
                var request = RestHelper.RestoreRequestFor(FileSystem, filePath);
                request.ScrewdrivingSequences = part == RestorePart.All || part == RestorePart.ScrewdrivingSequences;
                request.FieldbusSettings = part == RestorePart.All || part == RestorePart.FieldbusSettings;
                request.FieldbusSettingsOverwriteFieldbusType = part == RestorePart.FieldbusSettingsOverwriteFieldbusType;
                request.NetworkSettings = part == RestorePart.All || part == RestorePart.NetworkSettings;
                request.SystemSettings = part == RestorePart.All || part == RestorePart.SystemSettings;
                request.UserSettings = part == RestorePart.All || part == RestorePart.UserSettings;
                BackupService.RestoreBackup(request).GetAwaiter().GetResult();
            });
        }

        private static bool Run(Action restore)
        {
            try
            {
                restore();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError("[Ast12RestoreSettings] " + ex.Message);
                return false;
            }
        }
    }
}
