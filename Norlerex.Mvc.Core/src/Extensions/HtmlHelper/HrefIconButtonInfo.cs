/*
 * Immutable holder for a button's text, style, icon name and link target; all four values are set
 * once in the constructor and exposed through get-only properties.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;

namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    public sealed class HrefIconButtonInfo
    {
        public HrefIconButtonInfo(string content, ButtonType buttonType, string iconName, string href)
        {
            Content = content;
            ButtonType = buttonType;
            IconName = iconName;
            Href = href;
        }
        
        public string Content { get; }

        public ButtonType ButtonType { get; }

        public string IconName { get; }

        public string Href { get; }
    }
}
