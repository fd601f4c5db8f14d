using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Smart.Website.Infrastructure.Extensions.HtmlExtensions;

public static class HtmlHelperExtensions
{
    public static bool IsDebug(this IHtmlHelper html)
    {
#if DEBUG
        return true;
#else
        return false;
#endif
    }
}
