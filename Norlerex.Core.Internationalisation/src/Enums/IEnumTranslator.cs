#nullable enable
using System;

namespace Norlerex.Core.Internationalisation.Enums
{
    /// <summary>
    /// Translates an enum value into the current language of the translation service.
    /// </summary>
    public interface IEnumTranslator
    {
        /// <summary>
        /// Returns the translation of the Enum value
        /// </summary>
        /// <returns></returns>
        string Translate<TEnum>(TEnum value);
    }
}
