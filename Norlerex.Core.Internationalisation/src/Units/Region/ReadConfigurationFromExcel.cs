/*
 * Loads the embedded semicolon-separated CSV variant of the country unit table, not the xls one,
 * into a list once per instance, then answers lookups from that list. GetBestMatchFor narrows the
 * rows by language code, then tries the region, then a row whose region code equals the language
 * code, and finally the fallback row.
 */
namespace Norlerex.Core.Internationalisation.Units.Region
{
    using Model;
    using NReco.Csv;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Norlerex.Core.Base.Utilitites.Extensions;

    public class ReadConfigurationFromExcel
    {
        private readonly List<UnitsForCultureEntry> Entries;

        public ReadConfigurationFromExcel()
        {
            this.Entries = new List<UnitsForCultureEntry>();
            using (var ms = new MemoryStream(Resources.EinheitenStandardsFürLänderCsv))
            using (var reader = new StreamReader(ms, Encoding.UTF8))
            {
                // Fields are split on semicolons and the bytes are decoded as UTF-8. The German
                // cell texts that UnitsForCultureEntry compares contain umlauts and ß, so they
                // match only when decoded this way.
                var csvReader = new CsvReader(reader, ";");

                while (csvReader.Read())
                {
                    this.Entries.Add(new UnitsForCultureEntry()
                    {
                        IsoCode = csvReader[0],
                        RegionCode = csvReader[1],
                        IsFallback = csvReader[2] == "1",
                        Torque = csvReader[3],
                        Force = csvReader[4],
                        Length = csvReader[5],
                        Temperature = csvReader[6],
                    });
                }
            }
        }

        public UnitsForCultureEntry GetBestMatchFor(string cultureIsoCode, string regionIsoCode)
        {
            var allForCulture = Entries.Where(c => c.IsoCode.IsTheSameIgnoreCase(cultureIsoCode)).ToList();

            if (allForCulture.Any())
            {
                return ByRegion(allForCulture, cultureIsoCode, regionIsoCode);
            }

            return Default();
        }

        /// <summary>
        /// For example, with language "de" and region "AT", a row with region AT wins. Without one,
        /// a "de" row whose region is "DE" is taken, and failing both, the fallback row.
        /// </summary>
        private UnitsForCultureEntry ByRegion(IReadOnlyCollection<UnitsForCultureEntry> allForCulture, string cultureIsoCode, string regionIsoCode)
        {
            var allByCultureAndRegion = allForCulture.Where(c => c.RegionCode.IsTheSameIgnoreCase(regionIsoCode)).ToList();

            if (allByCultureAndRegion.Any())
            {
                return allByCultureAndRegion.First();
            }
            else
            {
                var allByCulture = allForCulture.Where(c => c.RegionCode.IsTheSameIgnoreCase(cultureIsoCode)).ToList();

                if (allByCulture.Any())
                {
                    return allByCulture.FirstOrDefault();
                }

                return this.Default();
            }
        }

        /// <summary>
        /// Returns null when no row has IsFallback set, and GetBestMatchFor passes that null on
        /// unchanged.
        /// </summary>
        private UnitsForCultureEntry Default()
        {
            return Entries.FirstOrDefault(c => c.IsFallback);
        }
    }
}
