/*
 * Plain data for one language entry: description and culture string.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Manuals.Model
{
    public sealed class ManualLanguage
    {
        public string Description { get; set; }

        public string Culture { get; set; }
    }
}
