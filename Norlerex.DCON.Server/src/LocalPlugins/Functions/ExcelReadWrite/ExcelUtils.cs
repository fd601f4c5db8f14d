using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.ExcelReadWrite
{
    public static class ExcelUtils
    {
        private const int AlphabetCharacterCount = 26;
        private const int IntegerValueOfCapitalLetterA = 65;
        private static readonly Regex ColumnRegex = new Regex("^(?<FirstChar>[A-Za-z]){1}(?<SecondChar>[A-Za-z])?$");

        /// <summary>
        ///  gets the zero based index from the supplied row i.e you give us a 3 and it gives you back 2.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <exception cref="System.ArgumentException">Excel row must be zero or a positive number.;row</exception>
        public static int GetExcelRow(int row)
        {
            if (row < 0)
                throw new ArgumentException("Excel row must be zero or a positive number.", "row");
            return row - 1;
        }

        /// <summary>
        ///  gets the zero based index for the supplied excel column. So you pass us in 'C' and it gives you back a 2
        /// </summary>
        /// <param name="excelColumn">The excel column.</param>
        public static int GetExcelColumn(string excelColumn)
        {
            if (string.IsNullOrEmpty(excelColumn))
                throw new ArgumentNullException("excelColumn");

            var headerColumnNum = 0;
            var matches = ColumnRegex.Match(excelColumn);

            if (!matches.Success)
            {
                throw new ArgumentException(@"Column must be in format [A-Za-z]{1,2}");
            }

            if (matches.Groups["FirstChar"].Value != string.Empty)
            {
                string firstChar = matches.Groups["FirstChar"].Value.ToUpperInvariant();
                var asciiValueOfFirstChar = Convert.ToChar(firstChar, CultureInfo.InvariantCulture);
                headerColumnNum = (asciiValueOfFirstChar - IntegerValueOfCapitalLetterA);
            }

            if (matches.Groups["SecondChar"].Value == string.Empty)
                return headerColumnNum;

            var asciiValueOfSecondChar =
                Convert.ToChar(matches.Groups["SecondChar"].Value.ToUpperInvariant(), CultureInfo.InvariantCulture);

            headerColumnNum = (headerColumnNum + 1) * AlphabetCharacterCount + (asciiValueOfSecondChar - IntegerValueOfCapitalLetterA);

            return headerColumnNum;
        }
    }
}
