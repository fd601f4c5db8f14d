/*
 * Rejects a SecuredUser whose Keyphrase is null or empty, or whose length falls outside User's
 * minimum and maximum password lengths (both bounds inclusive).
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using FluentValidation;

namespace Norlerex.Pks.WebApi.Domain.Settings.Users.Api
{
    public sealed class SecuredUserValidation: AbstractValidator<SecuredUser>
    {
        public SecuredUserValidation()
        {
            RuleFor(x => x.Keyphrase)
                .NotNull()
                .NotEmpty()
                .MinimumLength(User.MinPasswdLength)
                .MaximumLength(User.MaxPasswdLength);
        }
    }
}
