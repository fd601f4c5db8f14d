using System.IO;
using Newtonsoft.Json;
using Norlerex.OperatorGuidance.Services.Infrastructure;

namespace Norlerex.OperatorGuidance.Services.Data
{
    /// <summary>
    /// Reads and writes the shared DataSets as one JSON file at the configured database path.
    /// </summary>
    public class DataSetsLoader
    {
        private readonly DataSets DataSets;
        private readonly IUserConfiguration UserConfiguration;

        public DataSetsLoader(DataSets dataSets, IUserConfiguration userConfiguration)
        {
            DataSets = dataSets;
            UserConfiguration = userConfiguration;
        }

        /// <summary>
        /// A missing file leaves the data sets empty.
        /// </summary>
        public void Load()
        {
            DataSets.AllComponents.Clear();
            DataSets.AllBarcodes.Clear();
            var path = UserConfiguration.DatabasePathWithFileName;
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;

            var stored = JsonConvert.DeserializeObject<DataSets>(File.ReadAllText(path));
            foreach (var component in stored.AllComponents) DataSets.AllComponents.Add(component);
            foreach (var barcode in stored.AllBarcodes) DataSets.AllBarcodes.Add(barcode);
        }

        public void Save()
        {
            var path = UserConfiguration.DatabasePathWithFileName;
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            File.WriteAllText(path, JsonConvert.SerializeObject(DataSets, Formatting.Indented));
        }
    }
}
