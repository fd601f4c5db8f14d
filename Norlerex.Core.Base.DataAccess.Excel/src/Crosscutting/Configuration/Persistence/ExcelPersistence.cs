/*
 * Stores configuration entries on a single "Configuration" worksheet of an Excel file. The file
 * path is resolved once through NorlerexFolders. Load reads the rows as ConfigurationEntry
 * objects, and Save writes the given list back through ExcelWriter.
 */
using Norlerex.Core.Base.Crosscutting.Configuration.Persistence.Model;
using Norlerex.Core.Base.DataAccess.Excel.Read;
using Norlerex.Core.Base.DataAccess.Excel.Write;
using Norlerex.Core.Base.DataAccess.FileSystem;
using System.Collections.Generic;
using System.IO;

namespace Norlerex.Core.Base.Crosscutting.Configuration.Persistence
{
    public class ExcelPersistence : IConfigurationPersistenceStrategy
    {
        private const string WorkSheetName = "Configuration";
        private readonly string FileName;      

        public ExcelPersistence(NorlerexFolders norlerexFolders,string fileName)
        {
            // Resolved at construction, so every Load and Save targets the same path.
            FileName = norlerexFolders.GetFullPathFor(fileName);          
        }

        public List<ConfigurationEntry> Load()
        {
            // A missing file is not an error: the service starts with no entries, and the file can
            // be created by a later Save.
            if(!File.Exists(FileName))
            {
                return new List<ConfigurationEntry>();
            }
            using (var excelReader = new ExcelReader(FileName))
            {
                return excelReader.Read<ConfigurationEntry>(WorkSheetName);
            }
        }

        /// <summary>
        /// Virtual, so a subclass can replace how the list is written.
        /// </summary>
        public virtual void Save(List<ConfigurationEntry> values)
        {
            using (var excelWriter = new ExcelWriter(FileName))
            {
                excelWriter.AddWorkSheet(WorkSheetName, values);
                excelWriter.Save();
            }
        }
    }
}
