/*
 * Immutable values for a dialog button: content, ButtonType, icon name and action name, all fixed
 * at construction.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;

namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    public sealed class OkDialogButtonInfo
    {
        public OkDialogButtonInfo(string content, ButtonType buttonType, string iconName, string actionName)
        {
            Content = content;
            ButtonType = buttonType;
            IconName = iconName;
            ActionName = actionName;
        }

        public string Content { get; }
        public ButtonType ButtonType { get; }
        public string IconName { get; }
        public string ActionName { get; }
    }
}
