using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Services.Data.Barcodes;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Ui.Pages.BarCodeSetup.Edit;
using Norlerex.Wpf.Standard.Base.ViewModel;

namespace Norlerex.OperatorGuidance.Ui.Pages.BarCodeSetup
{
    /// <summary>
    /// The barcode patterns that map serial numbers to components: add, edit, remove and save.
    /// </summary>
    public class BarCodeSetupViewModel : ViewModelBase
    {
        private readonly DataSets DataSets;
        private readonly DataSetsLoader DataSetsLoader;
        private BarcodeConfiguration _SelectedBarcode;

        public BarCodeSetupViewModel(DataSets dataSets, DataSetsLoader dataSetsLoader, EditBarCodeViewModel editBarCodeViewModel)
        {
            DataSets = dataSets;
            DataSetsLoader = dataSetsLoader;
            EditBarCodeViewModel = editBarCodeViewModel;
            AddCommand = new RelayCommand(Add);
            EditCommand = new RelayCommand(_ => EditBarCodeViewModel.Edit(SelectedBarcode), _ => SelectedBarcode != null);
            DeleteCommand = new RelayCommand(Delete, _ => SelectedBarcode != null);
            SaveCommand = new RelayCommand(Save);
        }

        public EditBarCodeViewModel EditBarCodeViewModel { get; }

        public ObservableCollection<BarcodeConfiguration> Barcodes => DataSets.AllBarcodes;

        public ObservableCollection<BuildableComponent> Components => DataSets.AllComponents;

        public BarcodeConfiguration SelectedBarcode
        {
            get => _SelectedBarcode;
            set
            {
                _SelectedBarcode = value;
                NotifyPropertyChanged();
            }
        }

        public Action CloseAction { get; set; }

        public ICommand AddCommand { get; }
        public ICommand EditCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand SaveCommand { get; }

        public void Add(object value)
        {
            var barcode = new BarcodeConfiguration { Priority = 1, Description = string.Empty, OriginalBarcode = string.Empty };
            Barcodes.Add(barcode);
            SelectedBarcode = barcode;
            EditBarCodeViewModel.Edit(barcode);
        }

        public void Delete(object value)
        {
            if (EditBarCodeViewModel.Barcode == SelectedBarcode) EditBarCodeViewModel.IsEditorVisible = false;
            Barcodes.Remove(SelectedBarcode);
            SelectedBarcode = null;
        }

        public void Save(object value)
        {
            DataSetsLoader.Save();
            CloseAction?.Invoke();
        }
    }
}
