using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;

namespace Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    /// <summary>
    /// Maps LoggingSetting values to translation keys. Option order is OnlyAtError, Never, Always,
    /// following the Add calls.
    /// </summary>
    public class LoggingSettingsProvider
    {
        private static readonly Dictionary<LoggingSetting, string> Translations;

        static LoggingSettingsProvider()
        {
            Translations = new Dictionary<LoggingSetting, string>();
            Translations.Add(LoggingSetting.OnlyAtError, "GeneralLoggingSettingOnlyAtError");
            Translations.Add(LoggingSetting.Never, "GeneralLoggingSettingNever");
            Translations.Add(LoggingSetting.Always, "GeneralLoggingSettingAlways");
        }

        public IEnumerable<SelectListItem> All()
        {
            var returnValue = new List<SelectListItem>();
            // Item values are enum member names such as "OnlyAtError", not numbers, so renaming a
            // member changes the posted value.
            foreach (var translation in Translations)
            {
                var selectListItem = new SelectListItem(EnumTranslationProvider.Translate(translation.Value), translation.Key.ToString());
                returnValue.Add(selectListItem);
            }
            return returnValue;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a value with no registered key.
        /// </summary>
        public string Translate(LoggingSetting value)
        {
            var key = Translations[value];
            return EnumTranslationProvider.Translate(key);
        }
    }
}
