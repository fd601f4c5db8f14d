/*
 * Requires SoftwareUpdate.FileName to be non-null, non-empty and not just whitespace; other fields
 * are unchecked.
 */
using Norlerex.Pks.Services.Hardware.Settings.Update.Model;

using FluentValidation;

namespace Norlerex.Pks.WebApi.Domain.Internal.Update.Api
{
    public sealed class SoftwareUpdateValidation : AbstractValidator<SoftwareUpdate>
    {
        public SoftwareUpdateValidation()
        {
            RuleFor(c => c.FileName).NotEmpty().NotNull();
        }
    }
}
