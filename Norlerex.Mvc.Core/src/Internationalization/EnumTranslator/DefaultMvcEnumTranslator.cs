/*
 * Extends the base enum translator so that a whole enum can be offered as select-list options.
 * Each option pairs a member's translated text with the member's name as the posted value.
 */
using System;
using System.Collections.Generic;

using Microsoft.AspNetCore.Mvc.Rendering;

using Norlerex.Core.Internationalisation.Language;
using Norlerex.Core.Internationalisation.Enums;

namespace Norlerex.Mvc.Core.Internationalization.EnumTranslator
{
    public class DefaultMvcEnumTranslator : global::Norlerex.Core.Internationalisation.Enums.EnumTranslator, IMvcEnumTranslator
    {
        public DefaultMvcEnumTranslator(ITranslationService translationService) : base(translationService)
        {
        }
        
        public List<SelectListItem> TranslateAll<T>()
        {
            var result = new List<SelectListItem>();

            // Enum.GetValues throws ArgumentException when T is not an enum, and it returns items
            // in order of their underlying values.
            foreach (T item in Enum.GetValues(typeof(T)))
            {
                result.Add(new SelectListItem
                {
                    Text = Translate(item), 
                    Value = item.ToString()
                });
            }
            
            return result;
        }
    }
}
