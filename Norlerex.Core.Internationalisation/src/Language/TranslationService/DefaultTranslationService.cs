/*
 * Serves translated strings for one active language at a time, backed by a LanguageCache that is
 * either passed in or built from spreadsheet bytes. ChangeLanguage must run first: it stores the
 * ISO code and fetches that language's translator from the cache. Until then, CurrentLanguage,
 * TranslationForSingleLanguage and both Translate overloads throw
 * ForgotToCallChangeLanguageException. Supported languages and cultures are read straight from the
 * cache.
 */
using Norlerex.Core.Internationalisation.Language.Infrastructure;
using Norlerex.Core.Internationalisation.Language.SingleLanguage;
using Norlerex.Core.Internationalisation.Language.TranslationService.PossibleTranslations;
using NReco.Csv;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Norlerex.Core.Internationalisation.Language.TranslationService
{
    public class DefaultTranslationService : ITranslationService, IDisposable
    {
        /// <summary>
        /// Static, so the lock in ChangeLanguage is shared by every instance of this service, not
        /// held per instance.
        /// </summary>
        private static readonly object SyncRoot = new object();
        readonly LanguageCache LanguageCache;

        ITranslationForSingleLanguage _TranslationForSingleLanguage;

        string _CurrentLanguage;
        bool Disposed;

        public DefaultTranslationService(LanguageCache languageCache)
        {
            LanguageCache = languageCache;
        }

        /// <summary>
        /// Each delegate is invoked once, here, in order: the query file first, then each
        /// supporting file. All their bytes go into one ExcelTranslationSheets before the cache is
        /// built from it.
        /// </summary>
        public DefaultTranslationService(LanguageLoadOptions loadOptions, Func<byte[]> queryLanguageFilesContent, params Func<byte[]>[] supportingLanguageFilesContent)
        {
            var excelSheet = new ExcelTranslationSheets(loadOptions);

            excelSheet.Add(queryLanguageFilesContent());

            foreach (var item in supportingLanguageFilesContent)
            {
                excelSheet.Add(item());
            }

            LanguageCache = new LanguageCache(excelSheet);
        }

        public bool DoesSupport(string twoLetterIsoCode)
        {
            return LanguageCache.DoesSupport(twoLetterIsoCode);
        }

        public bool IsLanguageSet
        {
            get
            {
                return !string.IsNullOrEmpty(_CurrentLanguage);
            }
        }

        public List<CultureInfo> SupportedCultures
        {
            get
            {
                // Builds a new list on every read; new CultureInfo throws CultureNotFoundException
                // for a code the runtime does not recognise.
                List<CultureInfo> result = new List<CultureInfo>();

                var languages = SupportedLanguages.Select(x => x.TwoLetterIsoCode);

                foreach (var item in languages)
                {
                    result.Add(new CultureInfo(item));
                }

                return result;
            }
        }

        public List<PossibleTranslation> SupportedLanguages
        {
            get
            {
                return LanguageCache.SupportedLanguages;
            }
        }

        public ITranslationForSingleLanguage TranslationForSingleLanguage
        {
            get
            {
                if (_TranslationForSingleLanguage == null)
                {
                    throw new ForgotToCallChangeLanguageException();
                }

                return _TranslationForSingleLanguage;
            }
        }

        public string CurrentLanguage
        {
            get
            {
                if (string.IsNullOrEmpty(_CurrentLanguage))
                {
                    throw new ForgotToCallChangeLanguageException();
                }

                return _CurrentLanguage;
            }
        }

        public void ChangeLanguage(string twoLetterIsoCode)
        {
            //Having this section locked avoids race conditions.
            lock (SyncRoot)
            {
                // The code is stored before the lookup, so if GetTranslatorForLanguage throws,
                // _CurrentLanguage already holds the new code while the previous translator is
                // kept.
                _CurrentLanguage = twoLetterIsoCode;
                _TranslationForSingleLanguage = LanguageCache.GetTranslatorForLanguage(twoLetterIsoCode);
            }
        }

        public string Translate(string translationName)
        {
            // Goes through the property, so it throws until a language is set, and returns only
            // the Translation text of the result.
            return TranslationForSingleLanguage.Translate(translationName).Translation;
        }

        public string Translate(string translationName, params object[] parameter)
        {
            // The parameters are handed unchanged to the single-language translator.
            return TranslationForSingleLanguage.Translate(translationName, parameter).Translation;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
            }
            Disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
