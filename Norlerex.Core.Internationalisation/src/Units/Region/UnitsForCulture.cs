/*
 * Picks the preferred torque, force, length and temperature units for one language and region
 * pair. The matching table row is looked up on the first Best call and kept in Entry for later
 * calls.
 */
namespace Norlerex.Core.Internationalisation.Units.Region
{
    using Model;
    using Units.Infrastructure;

    public class UnitsForCulture
    {
        private readonly string LanguageTwoLetterIsoCode;
        private readonly string RegionTwoLetterIsoCode;
        private UnitsForCultureEntry Entry = null;

        /// <summary>
        /// Each instance builds its own reader, so the embedded CSV is parsed once per
        /// construction.
        /// </summary>
        private readonly ReadConfigurationFromExcel ReadConfigurationFromExcel = new ReadConfigurationFromExcel();

        public UnitsForCulture(string languageTwoLetterIsoCode, string regionTwoLetterIsoCode)
        {
            this.LanguageTwoLetterIsoCode = languageTwoLetterIsoCode;
            this.RegionTwoLetterIsoCode = regionTwoLetterIsoCode;
        }

        public UnitDescription BestTorque()
        {
            var entry = this.GetEntry();

            return entry.GetTorque();
        }

        public UnitDescription BestForce()
        {
            var entry = this.GetEntry();

            return entry.GetForce();
        }

        public UnitDescription BestLength()
        {
            var entry = this.GetEntry();

            return entry.GetLength();
        }

        public UnitDescription BestTemperature()
        {
            var entry = this.GetEntry();

            return entry.GetTemperature();
        }

        private UnitsForCultureEntry GetEntry()
        {
            // A null lookup result is not remembered, so every call repeats the search, and the
            // Get call that follows on it throws NullReferenceException.
            if (this.Entry == null)
            {
                this.Entry = ReadConfigurationFromExcel.GetBestMatchFor(this.LanguageTwoLetterIsoCode, this.RegionTwoLetterIsoCode);
            }

            return this.Entry;
        }
    }
}
