/*
 * Checks a SecuredUser by requiring its Keyphrase to be set, non-empty and within the User class's
 * password length limits.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using FluentValidation;

namespace Norlerex.Smart.WebApi.Domain.Settings.Users.Api
{
  public sealed class SecuredUserValidation : AbstractValidator<SecuredUser>
  {
    public SecuredUserValidation()
    {
      RuleFor(x => x.Keyphrase).NotNull().NotEmpty().MinimumLength(User.MinPasswdLength).MaximumLength(User.MaxPasswdLength);
    }
  }
}
