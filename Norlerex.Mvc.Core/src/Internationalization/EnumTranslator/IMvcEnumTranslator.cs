/*
 * Extends IEnumTranslator with TranslateAll, which returns MVC SelectListItem entries for a type
 * argument T.
 */
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Enums;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Mvc.Core.Internationalization.EnumTranslator
{
    public interface IMvcEnumTranslator : IEnumTranslator
    {
        List<SelectListItem> TranslateAll<T>();
    }
}
