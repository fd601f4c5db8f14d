// Stand-in for the NReco.Csv package (not served): the members the product calls, handing on to CsvHelper.
using System.Globalization;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;

namespace NReco.Csv
{
    public class CsvReader
    {
        private readonly CsvParser Parser;

        public CsvReader(TextReader reader, string delimiter)
        {
            Parser = new CsvParser(reader, new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = delimiter,
                HasHeaderRecord = false,
                BadDataFound = null,
                MissingFieldFound = null,
            });
        }

        public bool Read() => Parser.Read();

        public int FieldsCount => Parser.Count;

        public string this[int index] => Parser[index];
    }
}
