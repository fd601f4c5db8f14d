/*
 * Display model for one row of the barcode overview. ToViewModel copies id, priority and
 * description from a BarCodeEntry, and takes the shown sequence name from the caller.
 */
using Norlerex.Pks.Services.Hardware.Settings.Barcode.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;

namespace Norlerex.Pks.Website.Areas.Settings.Barcode.BarcodeOverview
{
    public class BarcodeEntryViewModel
    {
        public int? BarcodeId { get; set; }

        [LocalizedDisplayName("BarcodePriority")]
        public int Priority { get; set; }

        [LocalizedDisplayName("BarcodeDescription")]
        public string Description { get; set; }

        /// <summary>
        /// Holds the name of the sequence the barcode points to, though it is labelled with the key
        /// for the sequence id.
        /// </summary>
        [LocalizedDisplayName("BarcodeShouldUseSequenceId")]
        public string SequenceName { get; set; }

        public static BarcodeEntryViewModel ToViewModel(BarCodeEntry barCodeEntry, string sequenceName)
        {
            return new BarcodeEntryViewModel
            {
                BarcodeId = barCodeEntry.BarcodeId,
                Priority = barCodeEntry.Priority,
                Description = barCodeEntry.Description,
                SequenceName = sequenceName
            };
        }
    }
}
