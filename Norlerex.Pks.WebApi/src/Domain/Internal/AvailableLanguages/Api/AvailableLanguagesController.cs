/*
 * Returns the supported languages as ISO code and display name pairs, sorted by display name.
 */
using System.Linq;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.WebApi.Domain.Internal.AvailableLanguages.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Internal.AvailableLanguages.Api;

[ApiController]
[Route("/api/v1.0/internal/availablelanguages")]
public sealed class AvailableLanguagesController : ControllerBase
{
    private readonly ITranslationService TranslationService;

    public AvailableLanguagesController(ITranslationService translationService)
    {
        TranslationService = translationService;
    }

    [HttpGet]
    public IActionResult Get()
    {
        var allLanguages = AllAvailableLanguages.Languages(TranslationService);
        // OrderBy on strings uses the default comparer of the current culture, so the order can
        // differ between cultures.
        var result = allLanguages.OrderBy(c => c.LanguageDescription).ToList();
        return Ok(result);
    }
}
