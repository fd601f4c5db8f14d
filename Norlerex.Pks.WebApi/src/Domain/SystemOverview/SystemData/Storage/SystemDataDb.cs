/*
 * Builds the key, label and value rows shown as system data. The list holds a fixed system entry,
 * the type plate's serial number, and whether the Industry 4.0 licence is active. It then adds
 * each axis position that the type plate enables. Labels and the yes/no value go through
 * ITranslationService, and position numbers are formatted with the invariant culture, so decimals
 * use a dot whatever the UI language.
 */
using System.Collections.Generic;
using System.Globalization;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Pks.WebApi.Domain.Internal.TypePlates.Storage;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection;

namespace Norlerex.Pks.WebApi.Domain.SystemOverview.SystemData.Storage
{
    public sealed class SystemDataDb : ISystemDataDb
    {
        private readonly ITranslationService TranslationService;

        private readonly IPositionDetection PositionDetection;

        private readonly IActivatableModulesDb ActivatableModules;

        private readonly TypePlateStorage TypePlateStorage;

        public SystemDataDb(ITranslationService translationService, IPositionDetection positionDetection, IActivatableModulesDb activatableModules, TypePlateStorage typePlateStorage)
        {
            TranslationService = translationService;
            PositionDetection = positionDetection;
            ActivatableModules = activatableModules;
            TypePlateStorage = typePlateStorage;
        }

        public List<SystemDataItem> GetItems()
        {
            // Items are appended in a fixed order: system, serial number, licence, then X, Y and
            // Height.
            var systemDataItems = new List<SystemDataItem> { GetItem("System", "SystemInfo", "PKS") };
            var currentosition = PositionDetection.CurrentPosition;
            var plate = TypePlateStorage.Get();
            systemDataItems.Add(GetItem("SerialNumber", "SerialNumber", plate.SerialNumber));
            // The licence row is always present, with a translated Yes or No; the X row is added
            // only when the plate enables X.
            if (ActivatableModules.HasIndustry40Licence()) systemDataItems.Add(GetItem("Industry40Activated", "Industrie40Activated", TranslationService.Translate("Yes"))); else systemDataItems.Add(GetItem("Industry40Activated", "Industrie40Activated", TranslationService.Translate("No"))); if (plate.UseX) systemDataItems.Add(GetItem("X", "SystemDataX", currentosition.X.ToString(CultureInfo.InvariantCulture)));
            if (plate.UseY) systemDataItems.Add(GetItem("Y", "SystemDataY", currentosition.Y.ToString(CultureInfo.InvariantCulture)));
            // The Z axis is reported under the key Height.
            if (plate.UseZ) systemDataItems.Add(GetItem("Height", "SystemDataZ", currentosition.Z.ToString(CultureInfo.InvariantCulture)));
            return systemDataItems;
        }

        private SystemDataItem GetItem(string key, string languageKey, string value)
        {
            // Key is returned untranslated, and only the label looked up by languageKey is
            // translated.
            return new SystemDataItem { Key = key, LocalizedText = TranslationService.Translate(languageKey), Value = value };
        }
    }
}
