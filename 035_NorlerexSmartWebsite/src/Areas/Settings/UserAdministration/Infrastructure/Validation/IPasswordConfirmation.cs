namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.Validation
{
    /// <summary>
    /// Lets one confirmation validator serve both the create and the edit view models.
    /// </summary>
    public interface IPasswordConfirmation
    {
        public string NewPassword { get; }
        public string ConfirmNewPassword { get; }
    }
}
