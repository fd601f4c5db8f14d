/*
 * Builds a translation key from the prefix "Enum", the enum type's short name and the value's
 * text, then asks the injected translation service to translate that key.
 */
#nullable enable
using System;
using System.Text;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Core.Internationalisation.Language.TranslationService;

namespace Norlerex.Core.Internationalisation.Enums
{
    public class EnumTranslator: IEnumTranslator
    {
        private readonly ITranslationService TranslationService;
        public EnumTranslator(ITranslationService translationService)
        {
            TranslationService = translationService;
        }
        
        public string Translate<TEnum>(TEnum value)
        {
            var type = typeof(TEnum);
            var key =new StringBuilder();
            // Example: for an enum named Color and the value Red, the key is "EnumColorRed";
            // type.Name carries no namespace.
            key.Append("Enum").Append(type.Name).Append(value);
            return TranslationService.Translate(key.ToString());
        }
        
    }
}
