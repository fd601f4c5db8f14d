/*
 * Carries the sequence settings between the stored SequenceSetting and the settings form. The
 * copying constructor chains to the parameterless one and then reads the five stored fields.
 * ToSequenceSetting writes the same five back, so a load and save round trip keeps them. The
 * dropdown lists and the barcode module flag are not stored; SequenceController fills them on each
 * request.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;

namespace Norlerex.Pks.Website.Areas.Settings.Sequence
{
    public sealed class SequenceViewModel
    {
        public SequenceViewModel()
        {
            // Both lists start empty and non-null; SequenceController.FillSelectableItemLists
            // replaces them with the real options.
            SelectableOperatingModes = new List<SelectListItem>();
            SelectableSequences = new List<SelectListItem>();
            // Model binding on a post also uses this constructor, so the audit button is present
            // when an invalid form is re-rendered.
            ShowAuditButtonInfo = new ModalIconButtonInfo(
                "AuditModalButtonLabel",
                ButtonType.Info, "",
                "AuditModal"
            );
        }

        /// <summary>
        /// Copies the stored settings into the form; the dropdown lists stay empty until the
        /// controller fills them.
        /// </summary>
        public SequenceViewModel(SequenceSetting sequenceSetting) : this()
        {
            OperatingMode = sequenceSetting.OperatingMode;
            ActiveSequenceIdentifier = sequenceSetting.ActiveSequenceIdentifier;
            IsOperatorAllowedToChangeTheActiveSequenceIdentifier =
                sequenceSetting.IsOperatorAllowedToChangeTheActiveSequenceIdentifier;
            IsPartSensorPresent = sequenceSetting.IsPartSensorPresent;
            IsBarCodeScannerActive = sequenceSetting.IsBarCodeScannerActive;
        }

        /// <summary>
        /// Null means no active sequence. The dropdown posts 0 for that choice, and the controller
        /// turns it into null.
        /// </summary>
        [LocalizedDisplayName("ActiveSequenceIdentifier")]
        public int? ActiveSequenceIdentifier { get; set; }

        [LocalizedDisplayName("IsOperatorAllowedToChangeTheActiveSequenceIdentifier")]
        public bool IsOperatorAllowedToChangeTheActiveSequenceIdentifier { get; set; }

        [LocalizedDisplayName("IsPartSensorPresent")]
        public bool IsPartSensorPresent { get; set; }

        /// <summary>
        /// The display name key says Enabled while the property says Active; the key must match the
        /// translation entry, not the property.
        /// </summary>
        [LocalizedDisplayName("IsBarCodeScannerEnabled")]
        public bool IsBarCodeScannerActive { get; set; }

        /// <summary>
        /// Declared as a List so the controller can Insert the placeholder at index 0 after
        /// sorting.
        /// </summary>
        public List<SelectListItem> SelectableSequences { get; set; }

        public IEnumerable<SelectListItem> SelectableOperatingModes { get; set; }

        [LocalizedDisplayName("OperatingMode")]
        public OperatingMode OperatingMode { get; set; }

        [LocalizedDisplayName("AuditModalButtonLabel")]
        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        /// <summary>
        /// Only for display; it is set from the module check and is not part of ToSequenceSetting.
        /// </summary>
        public bool IsBarcodeFeatureActivated { get; set; }

        /// <summary>
        /// The lists and ShowAuditButtonInfo stay behind; only the settings the form edits are sent
        /// to SaveSequenceSetting.
        /// </summary>
        public SequenceSetting ToSequenceSetting()
        {
            return new SequenceSetting
            {
                OperatingMode = OperatingMode,
                ActiveSequenceIdentifier = ActiveSequenceIdentifier,
                IsOperatorAllowedToChangeTheActiveSequenceIdentifier =
                    IsOperatorAllowedToChangeTheActiveSequenceIdentifier,
                IsPartSensorPresent = IsPartSensorPresent,
                IsBarCodeScannerActive = IsBarCodeScannerActive
            };
        }
    }
}
