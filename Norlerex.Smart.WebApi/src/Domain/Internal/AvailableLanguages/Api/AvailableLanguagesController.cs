/*
 * Exposes a GET endpoint that answers with the ISO code and display name of every language the
 * translation service supports, built by AllAvailableLanguages.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.WebApi.Domain.Internal.AvailableLanguages.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Internal.AvailableLanguages.Api
{
    [ApiController]
    [Route("/api/v1.0/internal/availablelanguages")]
    public sealed class AvailableLanguagesController : ControllerBase
    {
        private readonly ITranslationService TranslationService;

        public AvailableLanguagesController(ITranslationService translationService)
        {
            TranslationService = translationService;
        }

        /// <summary>
        /// Always responds 200 with the list, which is empty when no languages are supported.
        /// </summary>
        [HttpGet]
        public IActionResult Get()
        {
            return Ok(AllAvailableLanguages.Languages(TranslationService));
        }
    }
}
