using System.Collections.ObjectModel;
using Norlerex.OperatorGuidance.Services.Data.Barcodes;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;

namespace Norlerex.OperatorGuidance.Services.Data
{
    /// <summary>
    /// The configured components and barcode patterns; one instance is shared by the whole program.
    /// </summary>
    public class DataSets
    {
        public ObservableCollection<BuildableComponent> AllComponents { get; set; } = new ObservableCollection<BuildableComponent>();

        public ObservableCollection<BarcodeConfiguration> AllBarcodes { get; set; } = new ObservableCollection<BarcodeConfiguration>();
    }
}
