/*
 * Builds the list of system facts shown to the client, each as a key, a translated label and a
 * value. It holds the fixed system entry, then an Industry 4.0 entry whose value is a translated
 * Yes or No from the licence check.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;

namespace Norlerex.Smart.WebApi.Domain.SystemOverview.SystemData.Storage
{
  public sealed class SystemDataDb(ITranslationService translationService, IActivatableModulesDb activatableModules) : ISystemDataDb
  {
    private readonly ITranslationService TranslationService = translationService;
    private readonly IActivatableModulesDb ActivatableModules = activatableModules;

    /// <summary>
    /// This list will be shown in the client of NORLEREX Smart
    /// </summary>
    public List<SystemDataItem> GetItems()
    {
      List<SystemDataItem> data =
      [
        GetItem("System", "SystemInfo", "NORLEREX Smart")
      ];
      // Key and label are the same in both branches; only the translated value depends on the
      // licence.
      if (ActivatableModules.HasIndustry40Licence())
        data.Add(GetItem("Industry40Activated", "Industrie40Activated", TranslationService.Translate("Yes")));
      else
        data.Add(GetItem("Industry40Activated", "Industrie40Activated", TranslationService.Translate("No")));
      return data;
    }

    /// <summary>
    /// Only the label is translated here; value is stored as given, so callers translate Yes or No
    /// themselves.
    /// </summary>
    private SystemDataItem GetItem(string key, string languageKey, string value)
    {
      return new SystemDataItem
      {
        Key = key,
        LocalizedText = TranslationService.Translate(languageKey),
        Value = value
      };
    }
  }
}
