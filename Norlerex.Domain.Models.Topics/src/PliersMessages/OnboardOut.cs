namespace Norlerex.Domain.Models.Topics.PliersMessages
{
    /// <summary>
    /// The onboard output class
    /// </summary>
    public class OnboardOut
    {
        /// <summary>
        /// Gets or sets the lamp start button.
        /// </summary>
        public string LampStartButton { get; set; }

        /// <summary>
        /// Gets or sets the crimping10n.
        /// </summary>
        public string Crimping10n { get; set; }

        /// <summary>
        /// Gets or sets the crimping20n.
        /// </summary>
        public string Crimping20n { get; set; }

        /// <summary>
        /// Gets or sets the set value pressure regulator.
        /// </summary>
        public string SetValuePressureRegulator { get; set; }
    }
}
