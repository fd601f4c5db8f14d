/*
 * Describes one manual by a description text, a Uri and a culture string.
 */
using System.Text.Json.Serialization;

namespace Norlerex.Pks.Services.Hardware.Service.Manuals.Model
{
    public sealed class Manual
    {
        public string Description { get; set; }

        public System.Uri Url { get; set; }

        public string Culture { get; set; }
        
    }
}
