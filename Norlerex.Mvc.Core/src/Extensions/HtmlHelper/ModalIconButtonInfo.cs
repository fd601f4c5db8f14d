/*
 * Immutable values for an icon button: content, ButtonType, icon name and data target, all fixed
 * at construction.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;

using Microsoft.AspNetCore.Html;

namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    public sealed class ModalIconButtonInfo
    {
        public ModalIconButtonInfo(string content, ButtonType buttonType, string iconName, string dataTarget)
        {
            Content = content;
            ButtonType = buttonType;
            IconName = iconName;
            DataTarget = dataTarget;
        }

        public string Content { get; }
        public ButtonType ButtonType { get; }
        public string IconName { get; }
        public string DataTarget { get; }
    }
}
