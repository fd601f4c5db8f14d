/*
 * Describes one licensable module with its display data, activation state and licence key strings,
 * and converts itself into an AppLicence. AsLicenseObject packages the id, name, order number and
 * three of the keys. Name and description can be copied to backup fields and restored later, so
 * callers can overwrite them for a while and then put the originals back.
 */
using System;
using System.Collections.Generic;
using Norlerex.License.Core.Model;

namespace Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model
{
    public sealed class ActivatableModule
    {
        public string ModuleId { get; set; }
        public string ModuleName { get; set; }
        public string ModuleNameBackup { get; set; }
        public string Description { get; set; }
        public string DescriptionBackup { get; set; }
        public string OrderNumber { get; set; }
        public ActivatableModuleCategory Category { get; set; }
        public Uri IconFile { get; set; }
        public List<string> ScreenshotFiles { get; set; }
        public ActivationState State { get; set; }
        public Uri TargetResource { get; set; }
        public DateTime? ActivationIsValidUntil { get; set; }
        public int EzmLicenseId { get; set; }
        public string RequestKey { get; set; }
        public string ReleaseKey { get; set; }
        public string ShutDownKey { get; set; }
        public string PreviousShutDownKey { get; set; }

        /// <summary>
        /// True only for Activated, and since the enum has just two members, every other value is
        /// Deactivated.
        /// </summary>
        public bool IsLicenced => State == ActivationState.Activated;

        /// <summary>
        /// Only this constructor creates ScreenshotFiles. The three-argument constructor leaves it
        /// null, and the full constructor uses the caller's list.
        /// </summary>
        public ActivatableModule()
        {
            ScreenshotFiles = new List<string>();
        }

        public ActivatableModule(string moduleId, string moduleName, ActivationState state)
        {
            ModuleId = moduleId;
            ModuleName = moduleName;
            State = state;
        }

        public ActivatableModule(string moduleId, string moduleName, string orderNumber, string description,
            ActivatableModuleCategory activatableModuleCategory, Uri iconFile, List<string> screenshotFiles,
            ActivationState state, Uri targetResource)
        {
            ModuleId = moduleId;
            ModuleName = moduleName;
            OrderNumber = orderNumber;
            Description = description;
            Category = activatableModuleCategory;
            IconFile = iconFile;
            ScreenshotFiles = screenshotFiles;
            State = state;
            TargetResource = targetResource;
        }

        /// <summary>
        /// ReleaseKey becomes UnlockKey and ShutDownKey becomes ShutoffKey. PreviousShutDownKey and
        /// ActivationIsValidUntil are not carried over.
        /// </summary>
        public AppLicence AsLicenseObject()
        {
            var returnValue = new AppLicence(new AppFeature(EzmLicenseId, ModuleName, OrderNumber));
            returnValue.LicenceKeys.RequestKey = RequestKey;
            returnValue.LicenceKeys.UnlockKey = ReleaseKey;
            returnValue.LicenceKeys.ShutoffKey = ShutDownKey;
            return returnValue;
        }

        public void SaveLanguageKeys()
        {
            ModuleNameBackup = ModuleName;
            DescriptionBackup = Description;
        }

        /// <summary>
        /// Restoring without an earlier SaveLanguageKeys sets both properties to null, because the
        /// backups start unset.
        /// </summary>
        public void RestoreLanguageKeys()
        {
            ModuleName = ModuleNameBackup;
            Description = DescriptionBackup;
        }
    }
}
