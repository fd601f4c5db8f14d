using Norlerex.Core.Internationalisation.Language;
using FluentValidation;

namespace Norlerex.Pks.Website.Areas.Account.Login
{
	public sealed class LoginModelValidator : AbstractValidator<LoginModel>
	{
		public LoginModelValidator(ITranslationService translationService)
		{
			string invalidCharacterWarningMessage = translationService.Translate("ValidationIrregularChars");
			RuleFor(x => x.Name).NotEmpty().Length(2, 20).WithMessage(invalidCharacterWarningMessage);
			RuleFor(x => x.Password).NotEmpty().Length(4, 20);
		}
	}
}
