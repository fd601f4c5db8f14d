namespace Norlerex.Core.Internationalisation.Units.Infrastructure
{
    /// <summary>
    /// Provides localization information for units.
    /// </summary>
    public class UnitLocalization
    {
        /// <summary>
        /// TorqueUnits and TimeUnits pass only "en" entries.
        /// </summary>
        public UnitLocalization(string abbreviation, string useForLanguage)
        {
            Abbreviation = abbreviation;
            UseForLanguage = useForLanguage;
        }

        /// <summary>
        /// abbreviation name of unit
        /// aka unit name displayed on UI
        /// </summary>
        public string Abbreviation { get; set; }
        /// <summary>
        /// Two letter ISO code for this unit value.
        /// When set this should be shown for this language.
        /// </summary>
        public string UseForLanguage { get; set; }

        /// <summary>
        /// Debug text, for example Language: 'en', Abbreviation: 'Nm'.
        /// </summary>
        public override string ToString()
        {
            return $"Language: '{UseForLanguage}', Abbreviation: '{Abbreviation}'";
        }
    }
}
