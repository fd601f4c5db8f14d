/*
 * Requires a UserId on a read-only user model. FluentValidation's NotEmpty rejects null, empty and
 * whitespace-only strings.
 */
using FluentValidation;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure
{
    public sealed class ReadOnlyUserViewModelValidator : AbstractValidator<ReadOnlyUserViewModel>
    {
        public ReadOnlyUserViewModelValidator()
        {
            RuleFor(x => x.UserId).NotEmpty();
        }
    }
}
