using System.Collections.Generic;
using System.Globalization;

namespace Norlerex.Common.WPF
{
    /// <summary>
    /// Source of the texts that TranslationManager hands out, and of the languages it offers.
    /// </summary>
    public interface ITranslationProvider
    {
        object Translate(string key);

        IEnumerable<CultureInfo> Languages { get; }
    }
}
