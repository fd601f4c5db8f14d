/*
 * Pairs the list of manuals with the list of languages offered for them, as returned by
 * ManualsService.LoadManuals.
 */
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Manuals.Model
{
    public sealed class ManualCollection
    {
        [ArrayDimensions(length: 5)] public IEnumerable<Manual> Manuals { get; set; }

        [ArrayDimensions(length: 15)] public IEnumerable<ManualLanguage> AvailableLanguages { get; set; }
    }
}
