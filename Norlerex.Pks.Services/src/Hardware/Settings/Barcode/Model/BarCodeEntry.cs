/*
 * Holds one barcode entry: an optional id, an example, a priority, a description, a sequence id
 * and a list of per-position character recipes, with localized display names on most properties.
 */
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Attributes;

namespace Norlerex.Pks.Services.Hardware.Settings.Barcode.Model
{
    public class BarCodeEntry
    {
        public BarCodeEntry()
        {
            // Starts with an empty list so recipes can be added without a null check.
            Recipes = new List<BarcodeEntryRecipe>();
        }

        // can be null for new entries
        public int? BarcodeId { get; set; }

        [LocalizedDisplayName("BarcodeExample")]
        public string BarcodeExample { get; set; }
        
        [LocalizedDisplayName("BarcodePriority")]
        public int Priority { get; set; }

        [LocalizedDisplayName("BarcodeDescription")]
        public string Description { get; set; }

        public int ShouldUseSequenceId { get; set; }

        [LocalizedDisplayName("BarcodeEditorEmptyRulesText")]
        public List<BarcodeEntryRecipe> Recipes { get; set; }
    }
}
