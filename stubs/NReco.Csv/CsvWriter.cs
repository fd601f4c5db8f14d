// Stand-in for the NReco.Csv package (not served): the members the product calls, handing on to CsvHelper.
using System.Globalization;
using System.IO;

namespace NReco.Csv
{
    public class CsvWriter
    {
        private readonly CsvHelper.CsvWriter Writer;

        public CsvWriter(TextWriter writer)
        {
            Writer = new CsvHelper.CsvWriter(writer, CultureInfo.InvariantCulture, true);
        }

        public void WriteField(string field) => Writer.WriteField(field);

        public void NextRecord()
        {
            Writer.NextRecord();
            Writer.Flush();
        }
    }
}
