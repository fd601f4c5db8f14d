using System.IO;
using Aspose.Cells;

namespace Norlerex.Core.Base.DataAccess.Excel.Write.Saver
{
    public class StreamExcelSaver : IExcelSaver
    {
        private readonly MemoryStream Stream;

        public StreamExcelSaver(MemoryStream stream)
        {
            Stream = stream;
        }

        public void Save(Workbook workbook)
        {
            // With no stream given, Save does nothing.
            if (Stream == null)
            {
                return;
            }

            CopyStream(workbook);
        }

        /// <summary>
        /// Kopiert den MemoryStream des Workbooks in den Memorystream
        /// dieses Obkjektes.
        /// </summary>
        /// <param name="workbook">Der bespielte Workbook.</param>
        private void CopyStream(Workbook workbook)
        { 
            // ReSharper disable AssignNullToNotNullAttribute

            // Speichern des Streams, um auf dem Stream zu arbeiten
            var from = workbook.SaveToStream();
            
            // Setzt die korrekte Stellung des Lesezeigers vom Source Stream, da der  
            // Stream genutzt worden ist, um daraus Daten zu lesen
            from.Position = 0;
            
            // Kopiert den Quell-Stream in den Ziel-Stream
            from.CopyTo(Stream);
            
            // Speichern des Destination Streams und Positiones des Lesezeigers entsprechen vom Anfang setzen,
            // um den Stream lesend benutzen zu können.
            Stream.Position = 0; 

            // ReSharper restore AssignNullToNotNullAttribute
        }
    }
}
