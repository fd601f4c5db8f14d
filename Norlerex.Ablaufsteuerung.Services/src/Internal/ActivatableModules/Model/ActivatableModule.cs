/*
 * Holds one activatable module's descriptive data, category, media URIs, activation state and
 * optional expiry as settable properties. The parameterless constructor starts with an empty
 * screenshot list, the nine-argument constructor stores the given list reference, and the
 * three-argument constructor sets only id, name and state, leaving the expiry null under every
 * constructor.
 */
using System;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ActivatableModules.Model
{
    public sealed class ActivatableModule
    {
        public string ModuleId { get; set; }

        public string ModuleName { get; set; }

        public string Description { get; set; }

        public string OrderNumber { get; set; }

        public ActivatableModuleCategory Category { get; set; }

        public Uri IconFile { get; set; }

        /// <summary>
        /// Has no setter, so after construction the list can only be changed by adding or removing
        /// items, and an instance from the three-argument constructor keeps null here for its
        /// lifetime.
        /// </summary>
        public List<Uri> ScreenshotFiles { get; }

        public ActivationState State { get; set; }

        public Uri TargetResource { get; set; }

        /// <summary>
        /// Describes the date until the activation is valid, i.e. the activation will be expired then
        /// </summary>
        public DateTime? ActivationIsValidUntil { get; set; }

        public ActivatableModule()
        {
            ScreenshotFiles = new List<Uri>();
        }

        /// <summary>
        /// Ctor that doens't create a new instance of ScreenshotFiles.
        /// </summary>
        public ActivatableModule(string moduleId, string moduleName, ActivationState state)
        {
            ModuleId = moduleId;
            ModuleName = moduleName;
            State = state;
        }

        public ActivatableModule(string moduleId,
            string moduleName,
            string orderNumber,
            string description,
            ActivatableModuleCategory activatableModuleCategory,
            Uri iconFile,
            List<Uri> screenshotFiles,
            ActivationState state,
            Uri targetResource)
        {
            ModuleId = moduleId;
            ModuleName = moduleName;
            OrderNumber = orderNumber;
            Description = description;
            Category = activatableModuleCategory;
            IconFile = iconFile;
            // The caller's list is kept as is, so later changes to it show up in this module.
            ScreenshotFiles = screenshotFiles;
            State = state;
            TargetResource = targetResource;
        }
    }
}
