/*
 * Exposes the two password fields that PasswordConfirmationValidator compares, so the create and
 * edit models share one rule.
 */
namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.Validation
{
    public partial interface IPasswordConfirmation
    {
        public string NewPassword { get; set; }
        public string ConfirmNewPassword { get; set; }
    }
}
