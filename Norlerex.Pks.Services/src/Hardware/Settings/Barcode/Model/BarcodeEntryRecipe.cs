/*
 * One character rule of a barcode entry, giving a position and the expected character, plus a
 * BarcodeId linking it to its entry.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Norlerex.Pks.Services.Hardware.Settings.Barcode.Model
{
    public class BarcodeEntryRecipe
    {
        public int BarcodeId { get; set; }
        public int CharacterPosition { get; set; }
        public string ShouldMatchCharacter { get; set; }

        /// <summary>
        /// Excluded from data-contract and JSON serialization so the recipe's entry is not written
        /// back out.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public virtual BarCodeEntry BarcodeEntry { get; set; }
    }
}
