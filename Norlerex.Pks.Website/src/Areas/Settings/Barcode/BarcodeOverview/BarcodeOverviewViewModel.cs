/*
 * Data for the barcode overview page: the rows, the operating mode, barcode module activation, the
 * no-sequence modal flag and the audit modal button.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using System.Collections.Generic;

namespace Norlerex.Pks.Website.Areas.Settings.Barcode.BarcodeOverview
{
    public class BarcodeOverviewViewModel
    {
        public BarcodeOverviewViewModel()
        {
            ShowAuditButtonInfo = new ModalIconButtonInfo(
                "AuditModalButtonLabel",
                Mvc.Core.Extensions.HtmlHelper.Model.ButtonType.Info,
                "",
                "AuditModal");
            // The property has no setter, so callers fill this list with Add; an error-path model
            // keeps it empty rather than null.
            BarcodeEntries = new List<BarcodeEntryViewModel>();
        }

        public bool IsBarcodeActivated { get; set; }

        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        public List<BarcodeEntryViewModel> BarcodeEntries { get; }

        public OperatingMode OperatingMode { get; set; }
        public bool ShowNoSequenceModal { get; set; }
    }
}
