/*
 * Saves the workbook to the path given at construction; a null, empty or whitespace path makes
 * Save do nothing.
 */
using Aspose.Cells;

namespace Norlerex.Core.Base.DataAccess.Excel.Write.Saver
{
    public class FileExcelSaver : IExcelSaver
    {
        private readonly string FilePath;

        public FileExcelSaver(string filePath)
        {
            FilePath = filePath;
        }

        public void Save(Workbook workbook)
        {
            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                // Aspose picks the file format from the path's extension.
                workbook.Save(FilePath);
            }
        }
    }
}
