/*
 * Applies one culture built from an ISO code as the default for new threads and as the calling
 * thread's current and UI culture; an unknown code throws.
 */
using System.Globalization;
using System.Threading;

namespace Norlerex.Pks.WebApi.Infrastructure.Internationalisation;

public static class LanguageSetter
{
    public static void SetLanguage(string isoCode)
    {
        var ci = new CultureInfo(isoCode);
        CultureInfo.DefaultThreadCurrentCulture = ci;
        CultureInfo.DefaultThreadCurrentUICulture = ci;
        CultureInfo.CurrentCulture = ci;
        CultureInfo.CurrentUICulture = ci;

        Thread.CurrentThread.CurrentCulture = ci;
        Thread.CurrentThread.CurrentUICulture = ci;
    }
}
