/*
 * FluentValidation rules for a displayed message. The title, body and confirm text must be present
 * and are capped at 128, 512 and 50 characters. The cancel text and image only have length caps,
 * and a screen position is required.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using FluentValidation;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Api.Validation.Steps
{
    public sealed class DisplayedMessageValidator : AbstractValidator<DisplayedMessage>
    {
        public DisplayedMessageValidator()
        {
            RuleFor(m => m.TextBody).NotNull().NotEmpty().MaximumLength(512);
            RuleFor(m => m.Title).NotNull().NotEmpty().MaximumLength(128);
            RuleFor(m => m.ConfirmButtonText).NotNull().NotEmpty().MaximumLength(50);
            // With no NotNull or NotEmpty rule, cancel text may be null or empty.
            RuleFor(m => m.CancelButtonText).MaximumLength(50);
            RuleFor(m => m.Image).MaximumLength(SequenceValidation.MaximumImageLength);
            RuleFor(m => m.ScreenPosition).NotNull();
        }
    }
}
