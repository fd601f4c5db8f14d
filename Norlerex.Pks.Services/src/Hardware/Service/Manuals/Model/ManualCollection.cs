/*
 * Bundles the Manual entries with the ManualLanguage entries, both filled from the single response
 * that ManualsService.LoadManuals receives.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Norlerex.Pks.Services.Hardware.Manuals.Model;

namespace Norlerex.Pks.Services.Hardware.Service.Manuals.Model
{
    public sealed class ManualCollection
    {
        public IEnumerable<Manual> Manuals { get; set; }

        public IEnumerable<ManualLanguage> AvailableLanguages { get; set; }
    }
}
