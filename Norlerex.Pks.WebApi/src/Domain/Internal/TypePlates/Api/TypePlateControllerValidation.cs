/*
 * Rejects a TypePlate whose SerialNumber is null, empty, whitespace-only or longer than 256
 * characters; no other property is checked.
 */
using Norlerex.Pks.Services.Hardware.Internal.TypePlates;

using FluentValidation;

namespace Norlerex.Pks.WebApi.Domain.Internal.TypePlates.Api
{
    public sealed class TypePlateControllerValidation : AbstractValidator<TypePlate>
    {
        public TypePlateControllerValidation()
        {
            RuleFor(x => x.SerialNumber).NotNull().NotEmpty().MaximumLength(256);
        }
    }
}
