/*
 * Holds the sorted system message rows for the overview page, together with the delete-all button
 * and the per-row detail link.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using System.Collections.Generic;
using Norlerex.Pks.Website.Areas.SystemOverview.Infrastructure;

namespace Norlerex.Pks.Website.Areas.SystemOverview.SystemMessagesOverview
{
    public sealed class SystemMessagesOverviewViewModel
    {
        public SystemMessagesOverviewViewModel()
        {
            SystemMessages = new List<SystemMessageViewModel>();
            DeleteSystemMessagesButtonInfo = new ModalIconButtonInfo("SystemMessagesDeleteAll", ButtonType.Danger, "delete", "DeleteAllSystemMessagesModal");
        }

        public List<SystemMessageViewModel> SystemMessages { get; }
        public ModalIconButtonInfo DeleteSystemMessagesButtonInfo { get; set; }
        /// <summary>
        /// The messageId route value must match the parameter name of the detail controller's
        /// Index; "#=SystemMessageId#" is a per-row template placeholder, not a real id.
        /// </summary>
        public IconLinkInfo ViewSystemMessagesDetail { get; } = new IconLinkInfo("eye", "SystemMessagesDetail", "Index", new {  messageId = "#=SystemMessageId#"});
    }
}
