/*
 * Applies one language to all culture settings: the process-wide defaults for threads without
 * their own culture, and the current thread's culture and UI culture.
 */
using System.Globalization;
using System.Threading;

namespace Norlerex.Smart.Website.Infrastructure.Internationalisation
{
    /// <summary>
    /// Sets all language specific internationalisation options in the .NET Framework.
    /// </summary>
    public static class LanguageSetter
    {
        public static void SetLanguage(string isoCode)
        {
            // An unrecognised code throws here, before any setting has been changed.
            var language = new CultureInfo(isoCode);

            CultureInfo.DefaultThreadCurrentCulture = language;
            CultureInfo.DefaultThreadCurrentUICulture = language;
            CultureInfo.CurrentCulture = language;
            CultureInfo.CurrentUICulture = language;
            Thread.CurrentThread.CurrentCulture = language;
            Thread.CurrentThread.CurrentUICulture = language;
        }
    }
}
