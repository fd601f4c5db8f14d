/*
 * Contract for converting one type between text and a value, with output text formatted for a
 * target culture.
 */
using System;
using System.Globalization;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters
{
    public interface IDataConverter
    {
        Type TypeThatCanBeConverted { get; }

        object ToValue(string valueToConvert);

        string ToString(object valueToConvert, CultureInfo targetCulture);
    }
}
