using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Norlerex.OperatorGuidance.Services.Data.Barcodes;
using Norlerex.Wpf.Standard.Base.ViewModel;

namespace Norlerex.OperatorGuidance.Ui.Pages.BarCodeSetup.Edit
{
    /// <summary>
    /// Edits one barcode pattern: the scanned example barcode gives one digit per character, and
    /// each digit can be switched off so that any character matches there.
    /// </summary>
    public class EditBarCodeViewModel : ViewModelBase
    {
        private BarcodeConfiguration _Barcode;
        private bool _IsEditorVisible;

        public EditBarCodeViewModel()
        {
            TakeDigitsFromBarcodeCommand = new RelayCommand(_ => TakeDigitsFromBarcode());
        }

        public BarcodeConfiguration Barcode
        {
            get => _Barcode;
            set
            {
                _Barcode = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(Digits));
            }
        }

        public ObservableCollection<BarcodeDigitConfiguration> Digits => new ObservableCollection<BarcodeDigitConfiguration>(Barcode?.Digits ?? Enumerable.Empty<BarcodeDigitConfiguration>());

        public bool IsEditorVisible
        {
            get => _IsEditorVisible;
            set
            {
                _IsEditorVisible = value;
                NotifyPropertyChanged();
            }
        }

        public ICommand TakeDigitsFromBarcodeCommand { get; }

        public void Edit(BarcodeConfiguration barcode)
        {
            Barcode = barcode;
            IsEditorVisible = true;
        }

        /// <summary>
        /// Every character of the example barcode becomes a used digit; earlier choices are
        /// replaced.
        /// </summary>
        public void TakeDigitsFromBarcode()
        {
            Barcode.Digits = (Barcode.OriginalBarcode ?? string.Empty).Select(c => new BarcodeDigitConfiguration { Character = c, IsUsed = true }).ToList();
            NotifyPropertyChanged(nameof(Digits));
        }
    }
}
