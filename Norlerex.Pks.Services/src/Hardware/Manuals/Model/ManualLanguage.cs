/*
 * Holds one language entry as a description string and a culture string, listed by
 * ManualCollection.AvailableLanguages.
 */
using System.Text.Json.Serialization;

namespace Norlerex.Pks.Services.Hardware.Manuals.Model
{
    public  sealed class ManualLanguage
    {
        public string Description { get; set; }

        public string Culture { get; set; }
    }
}
