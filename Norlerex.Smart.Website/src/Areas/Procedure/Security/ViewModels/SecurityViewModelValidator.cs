/*
 * Validates the security form by applying AuthenticationViewModelValidator to Authentication when
 * the runtime type of that value matches the validator's model.
 */
using FluentValidation;
namespace Norlerex.Smart.Website.Areas.Procedure.Security.ViewModels;

public sealed class SecurityViewModelValidator : AbstractValidator<SecurityViewModel>
{
    public SecurityViewModelValidator()
    {
        RuleFor(x => x.Authentication).SetInheritanceValidator(v =>
        {
            v.Add(new AuthenticationViewModelValidator());
        });
    }
}
