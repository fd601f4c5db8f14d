using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions
{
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
}
