/*
 * Holds the FluentValidation rules for the login form: name and password must both be non-empty
 * and within the length limits taken from the User model.
 */
using Norlerex.Core.Internationalisation.Language;
using FluentValidation;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.Website.Areas.Account.Login
{
	public sealed class LoginModelValidator : AbstractValidator<LoginModel>
	{
		public LoginModelValidator(ITranslationService translationService)
		{
			string invalidCharacterWarningMessage = translationService.Translate("ValidationIrregularChars");
			// WithMessage attaches the translated irregular-characters text only to the Length
			// check; NotEmpty keeps its default message.
			RuleFor(x => x.Name).NotEmpty().Length(User.MinLengthUserName, User.MaxLengthUserName).WithMessage(invalidCharacterWarningMessage);
			RuleFor(x => x.Password).NotEmpty().Length(User.MinPasswdLength, User.MaxPasswdLength);
		}
	}
}
