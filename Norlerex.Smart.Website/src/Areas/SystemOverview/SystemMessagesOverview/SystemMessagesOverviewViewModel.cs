/*
 * Holds the rows for the system messages grid and describes the per-row detail link and the
 * delete-all button.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Smart.Website.Areas.SystemOverview.Infrastructure;

namespace Norlerex.Smart.Website.Areas.SystemOverview.SystemMessagesOverview;

public sealed class SystemMessagesOverviewViewModel
{
    #region IconLinkInfos

    /// <summary>
    /// "#=SystemMessageId#" is a Kendo template expression, so each grid row's link carries that
    /// row's own id to the detail page.
    /// </summary>
    public IconLinkInfo ViewSystemMessagesDetail { get; } = new(
        iconName: "eye",
        controller: "SystemMessagesDetail",
        actionName: "Index",
        new { messageId = "#=SystemMessageId#" });

    #endregion

    public SystemMessagesOverviewViewModel()
    {
        SystemMessages = new List<SystemMessageViewModel>();

        // dataTarget names the confirmation modal that the delete-all button opens.
        DeleteSystemMessagesButtonInfo = new ModalIconButtonInfo(content: "SystemMessagesDeleteAll",
            buttonType: ButtonType.Danger, iconName: "delete", dataTarget: "DeleteAllSystemMessagesModal");
    }

    public ModalIconButtonInfo DeleteSystemMessagesButtonInfo { get; set; }

    public List<SystemMessageViewModel> SystemMessages { get; }
}
