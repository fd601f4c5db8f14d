/*
 * Holds one barcode rule for a component identified by a Guid: the original barcode text, a
 * description, a priority clamped into 1 to 100, and a list of per-position digit settings. Each
 * property setter raises change notifications through the ViewModelBase base so bound views
 * refresh. ToString gives a one-line summary that includes the digit count.
 */
using Norlerex.Wpf.Standard.Base.ViewModel;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Norlerex.OperatorGuidance.Services.Data.Barcodes
{
    public class BarcodeConfiguration : ViewModelBase
    {
        private string _OriginalBarcode;
        private string _Description;
        private int _Priority;
        private System.Guid _BuildableComponentId;

        public BarcodeConfiguration()
        {
            // Digits starts as an empty list so ToString's Digits.Count works on a fresh instance;
            // assigning null through the public setter would make ToString throw.
            Digits = new List<BarcodeDigitConfiguration>();
        }

        /// <summary>
        /// The Required attributes take effect only when DataAnnotations validation is run against
        /// the object; the setters themselves accept any value, including null strings.
        /// </summary>
        [Required]
        public System.Guid BuildableComponentId
        {
            get => _BuildableComponentId;
            set
            {
                _BuildableComponentId = value;
                NotifyPropertyChanged(nameof(BuildableComponentId));
                NotifyPropertyChanged(nameof(BuildableComponentId));
            }
        }

        [Required]
        public string OriginalBarcode
        {
            get => _OriginalBarcode;
            set
            {
                _OriginalBarcode = value;
                NotifyPropertyChanged(nameof(OriginalBarcode));
                NotifyPropertyChanged(nameof(OriginalBarcode));
            }
        }

        [Required]
        public string Description
        {
            get => _Description;
            set
            {
                _Description = value;
                NotifyPropertyChanged(nameof(Description));
                NotifyPropertyChanged(nameof(Description));
            }
        }

        [Required]
        public int Priority
        {
            get => _Priority;
            set
            {
                // Out-of-range values are clamped rather than rejected: 0 or -5 is stored as 1,
                // 250 as 100, and 42 stays 42. The notification is raised in every case.
                if (value < 1)
                {
                    _Priority = 1;
                }
                else if (value > 100)
                {
                    _Priority = 100;
                }
                else
                {
                    _Priority = value;
                }

                NotifyPropertyChanged(nameof(Priority));
                NotifyPropertyChanged(nameof(Description));
            }
        }

        public IList<BarcodeDigitConfiguration> Digits { get; set; }

        public override string ToString()
        {
            return $"BuildableComponentId: {BuildableComponentId}; " +
                            "OriginalBarcode: " + OriginalBarcode + "; " +
                            "Description: " + Description +
                            "; " +
                            $"Priority: {Priority}; " +
                            $"Digits: {Digits.Count}";
        }
    }
}
