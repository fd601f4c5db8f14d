/*
 * Reads and writes configuration entries as rows of a single sheet in a workbook file whose full
 * path is resolved once from the Norlerex folders. Load gives an empty list when the file is
 * missing, so a first run starts with no configuration, and Save writes the given entries back to
 * that same path.
 */
using Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Configuration.Persistence.Model;
using Norlerex.Core.Base.DataAccess.Excel.Read;
using Norlerex.Core.Base.DataAccess.Excel.Write;
using Norlerex.Core.Base.DataAccess.FileSystem;

namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Configuration.Persistence
{
    /// <summary>
    /// Stores configuration entries in the "Configuration" sheet of a workbook inside the Norlerex
    /// folders.
    /// </summary>
    public class ExcelPersistence : IConfigurationPersistenceStrategy
    {
        private const string WorkSheetName = "Configuration";
        private readonly string FileName;

        public ExcelPersistence(NorlerexFolders norlerexFolders, string fileName)
        {
            FileName = norlerexFolders.GetFullPathFor(fileName);
        }

        public List<ConfigurationEntry> Load()
        {
            // A missing file is not an error; the caller simply receives no entries.
            if (!File.Exists(FileName))
                return new List<ConfigurationEntry>();

            using var excelReader = new ExcelReader(FileName);
            return excelReader.Read<ConfigurationEntry>(WorkSheetName);
        }

        public virtual void Save(List<ConfigurationEntry> values)
        {
            using var excelWriter = new ExcelWriter(FileName);

            // The sheet is written from the full list passed in, so any entry not in that list is
            // absent from the saved sheet.
            excelWriter.AddWorkSheet(WorkSheetName, values);
            excelWriter.Save();
        }
    }
}
