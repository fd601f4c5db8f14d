/*
 * Holds the old, new and confirmed passwords posted from the change-password form, and implements
 * IPasswordConfirmation for the shared confirmation validator. It also holds the settings of a
 * button that opens the audit modal.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.Validation;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Smart.Website.Areas.Account.ChangePassword
{
  public sealed class PasswordChangeViewModel : IPasswordConfirmation
  {
    [LocalizedDisplayName("ChangePasswordOldPassword")]
    [DataType(DataType.Password)]
    public string OldPassword { get; set; }

    [LocalizedDisplayName("CommonNewPassword")]
    [DataType(DataType.Password)]
    public string NewPassword { get; set; }

    [LocalizedDisplayName("CommonConfirmedPassword")]
    [DataType(DataType.Password)]
    public string ConfirmNewPassword { get; set; }

    public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

    /// <summary>
    /// This constructor leaves ShowAuditButtonInfo null; only the parameterless one, used by the
    /// controller's GET action, sets it.
    /// </summary>
    public PasswordChangeViewModel(string oldPassword, string newPassword, string confirmNewPassword)
    {
      OldPassword = oldPassword;
      NewPassword = newPassword;
      ConfirmNewPassword = confirmNewPassword;
    }

    public PasswordChangeViewModel()
    {
      ShowAuditButtonInfo = new ModalIconButtonInfo("AuditModalButtonLabel", Norlerex.Mvc.Core.Extensions.HtmlHelper.Model.ButtonType.Info, string.Empty, "AuditModal");
    }
  }
}
