/*
 * Requires a fasten position step to have a world position, an image position and a screwdriver
 * program number within limits.
 */
using Norlerex.Pks.WebApi.Domain.Sequences.Api.Validation.Steps;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using FluentValidation;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Api.Validation.Steps
{
    public sealed class FastenPositionValidation : AbstractValidator<SequenceFastenPosition>
    {
        public FastenPositionValidation()
        {
            RuleFor(m => m.WorldPosition).NotNull();
            RuleFor(m => m.ImagePosition).NotNull();
            // screwdriver program is stored in "short" byte index. Range is: 0 - 127
            RuleFor(m => m.ScrewdriverProgrammToUse).GreaterThanOrEqualTo(1).LessThanOrEqualTo(127);
        }
    }
}
