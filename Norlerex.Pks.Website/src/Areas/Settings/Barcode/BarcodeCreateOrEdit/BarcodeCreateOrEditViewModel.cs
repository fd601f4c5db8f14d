/*
 * Holds one barcode entry for the create/edit form together with display-only data: the sequence
 * dropdown, the operating mode and the IsEdit flag. ToViewModel copies the entry's six stored
 * fields, and the display fields keep their defaults until the controller sets them.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Settings.Barcode.Model;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;

namespace Norlerex.Pks.Website.Areas.Settings.Barcode.BarcodeCreateOrEdit
{
    public class BarcodeCreateOrEditViewModel
    {
        /// <summary>
        /// Nullable because a new entry has no id yet, while an edited entry carries its stored id.
        /// </summary>
        public int? BarcodeId { get; set; }

        [LocalizedDisplayName("BarcodePriority")]
        public int Priority { get; set; }

        [LocalizedDisplayName("BarcodeDescription")]
        public string? Description { get; set; }

        [LocalizedDisplayName("BarcodeShouldUseSequenceId")]
        public int ShouldUseSequenceId { get; set; }

        public List<BarcodeEntryRecipe>? Recipes { get; set; }

        public List<SelectListItem> SelectableSequences { get; set; }

        public string? BarcodeExample { get; set; }

        public OperatingMode OperatingMode { get; set; }

        public bool IsEdit { get; set; }
        
        /// <summary>
        /// Recipes is assigned by reference, so the view model and the entry share the same list
        /// object.
        /// </summary>
        public static BarcodeCreateOrEditViewModel ToViewModel(BarCodeEntry barCodeEntry)
        {
            return new BarcodeCreateOrEditViewModel
            {
                BarcodeId = barCodeEntry.BarcodeId,
                Priority = barCodeEntry.Priority,
                Description = barCodeEntry.Description,
                ShouldUseSequenceId = barCodeEntry.ShouldUseSequenceId,
                Recipes = barCodeEntry.Recipes,
                BarcodeExample = barCodeEntry.BarcodeExample
            };
        }
    }
}
