/*
 * View models for the manuals page: one holds the language and manual lists, the other describes a
 * single manual by description, link and culture.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Manuals.Model;
using Norlerex.Pks.Services.Hardware.Service.Manuals.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;

namespace Norlerex.Pks.Website.Areas.Service.Manuals {
    public sealed class ManualsViewModel {
        /// <summary>
        /// Both lists start as empty lists, so the parameterless constructor used on failure does
        /// not leave them null.
        /// </summary>
        public IEnumerable<ManualLanguage> LanguagesList { get; set; } = new List<ManualLanguage>();
        public IEnumerable<Manual> ManualsList { get; set; } = new List<Manual>();

        public ManualsViewModel() {
        }

        public ManualsViewModel(ManualCollection modules) {
            LanguagesList = modules.AvailableLanguages;
            ManualsList = modules.Manuals;
        }
    }

    public sealed class ManualViewModel {
        [LocalizedDisplayName("ServiceManualsDescription")]
        public string Description { get; set; }

        public System.Uri Url { get; set; }

        public string Culture { get; set; }
    }
}
