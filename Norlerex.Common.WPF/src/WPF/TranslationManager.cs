using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Norlerex.Common.WPF
{
    /// <summary>
    /// The one place the WPF texts are translated: asks its TranslationProvider for a key and tells
    /// listeners (through LanguageChangedEventManager) when the UI language changes.
    /// </summary>
    public class TranslationManager
    {
        private static readonly TranslationManager TranslationManagerInstance = new TranslationManager();

        public static TranslationManager Instance => TranslationManagerInstance;

        public event EventHandler LanguageChanged;

        public ITranslationProvider TranslationProvider { get; set; }

        public CultureInfo CurrentLanguage
        {
            get => Thread.CurrentThread.CurrentUICulture;
            set
            {
                if (value == null || value.Equals(Thread.CurrentThread.CurrentUICulture)) return;
                Thread.CurrentThread.CurrentUICulture = value;
                LanguageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IEnumerable<CultureInfo> Languages => TranslationProvider?.Languages ?? Enumerable.Empty<CultureInfo>();

        /// <summary>
        /// Without a provider, or for an unknown key, the key is shown as "!key!".
        /// </summary>
        public object Translate(string key)
        {
            return TranslationProvider?.Translate(key) ?? $"!{key}!";
        }
    }
}
