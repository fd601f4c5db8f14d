namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.Validation
{
	public interface IPasswordConfirmation
	{
		string NewPassword { get; set; }
		string ConfirmNewPassword { get; set; }
	}
}
