/*
 * Builds the model for a user administration overview page. Each User is mapped to a read-only row
 * model using the translation service. It also supplies shared edit and delete icon links and a
 * button that opens the audit modal.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.UserAdministrationOverview;

public sealed class UserAdministrationOverviewViewModel
{
    #region IconLinkInfo

    /// <summary>
    /// "#=UserId#" is filled in per grid row by the Kendo client template.
    /// </summary>
    public IconLinkInfo EditUsersLinkInfo { get; } = new(
        iconName: "edit",
        controller: "UserAdministrationEdit",
        actionName: "Index",
        new { userId = "#=UserId#" });

    /// <summary>
    /// Uses the same per-row placeholder as the edit link, but routes to the Index action of the
    /// delete controller.
    /// </summary>
    public IconLinkInfo DeleteUsersLinkInfo { get; } = new(
        iconName: "delete",
        controller: "UserAdministrationDelete",
        actionName: "Index",
        new { userId = "#=UserId#" });

    #endregion

    public UserAdministrationOverviewViewModel(IEnumerable<User> users,
        ITranslationService translationService)
    {
        // A null user sequence gives an empty list rather than an exception.
        Users = new List<ReadOnlyUserViewModel>();
        if (users is not null)
        {
            // Users is typed as IEnumerable, so the cast back to the List assigned above is what
            // allows adding. Rows keep the input order.
            foreach (User user in users)
            {
                ((List<ReadOnlyUserViewModel>)Users).Add(ReadOnlyUserViewModel.ToViewModel(user, translationService));
            }
        }

        // dataTarget names the modal this button opens.
        ShowAuditButtonInfo = new ModalIconButtonInfo(content: "AuditModalButtonLabel",
            buttonType: ButtonType.Primary, iconName: "", dataTarget: "AuditModal");
    }

    public IEnumerable<ReadOnlyUserViewModel> Users { get; }

    public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }
}
