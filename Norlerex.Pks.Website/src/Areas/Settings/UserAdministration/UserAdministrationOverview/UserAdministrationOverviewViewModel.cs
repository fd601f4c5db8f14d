/*
 * Shapes users for the user administration grid: each domain user becomes a ReadOnlyUserViewModel
 * with translated text, and the edit, delete and audit controls the view renders are fixed here.
 */
using Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Core.Internationalisation.Language;

namespace Norlerex.Pks.Website.Areas.Settings.UserAdministration.UserAdministrationOverview
{
    public sealed class UserAdministrationOverviewViewModel
    {
        /// <summary>
        /// "#=UserId#" is a template placeholder put into the route values as is, not a real id; it
        /// has to be filled per row so each edit or delete link targets its own user.
        /// </summary>
        public IconLinkInfo EditUsersLinkInfo { get; } = new IconLinkInfo("edit", "UserAdministrationEdit", "Index", new { userId = "#=UserId#" });
        public IconLinkInfo DeleteUsersLinkInfo { get; } = new IconLinkInfo("delete", "UserAdministrationDelete", "Index", new { userId = "#=UserId#" });

        public UserAdministrationOverviewViewModel(IEnumerable<User> users, ITranslationService translationService)
        {
            // A null users sequence gives an empty list instead of an error; the list is cast back
            // to add items because the property exposes only IEnumerable.
            Users = new List<ReadOnlyUserViewModel>();

            if (users != null)
            {
                foreach (User user in users)
                {
                    ((List<ReadOnlyUserViewModel>)Users).Add(ReadOnlyUserViewModel.ToViewModel(user, translationService));
                }
            }

            ShowAuditButtonInfo = new ModalIconButtonInfo("AuditModalButtonLabel", ButtonType.Info, ""
                , "AuditModal");
        }

        public IEnumerable<ReadOnlyUserViewModel> Users { get; }
        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }
    }
}
