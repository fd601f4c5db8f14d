namespace Norlerex.Pks.Website.Areas.Settings.Barcode.BarcodeDelete.Models
{
    public class DeleteBarcodeViewModel
    {
        public int BarcodeId { get; set; }

        public int Priority { get; set; }

        public string Description { get; set; }

        public int ShouldUseSequenceId { get; set; }

        //this field has to be bound from the form to the viewModel -- but it is only used for securing
        //the barcode deletion -- if the viewModel member is not equal to the upper-case translation of "DeleteMoniker" it won't pass validation.
        public string ConfirmDeleteAction { get; set; }

        /// <summary>
        /// Lists every field, the typed confirmation word included.
        /// </summary>
        public override string ToString()
        {
            return $"BarcodeId: {BarcodeId}; " +
                   $"Priority: {Priority}; " +
                   "Description: " + Description + "; " +
                   $"ShouldUseSequenceId: {ShouldUseSequenceId}; " +
                   "ConfirmDeleteAction: " + ConfirmDeleteAction;
        }
    }
}
