using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.Validation;
using FluentValidation;

namespace Norlerex.Smart.Website.Areas.Account.ChangePassword
{
  public sealed class PasswordChangeModelValidator : PasswordConfirmationValidator<PasswordChangeViewModel>
  {
    

    public PasswordChangeModelValidator(ITranslationService translationService) : base(translationService)
    {
      RuleFor(x => x.OldPassword).NotEmpty().Length(4, 20).WithMessage(translationService.Translate("ValidationIrregularChars"));
      RuleFor(x => x.NewPassword).NotEmpty().Length(4, 20);
      RuleFor(x => x.ConfirmNewPassword).NotEmpty().Length(4, 20);
    }
  }
}
