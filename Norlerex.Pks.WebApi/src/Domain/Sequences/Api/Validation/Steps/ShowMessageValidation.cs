/*
 * Requires a message step to have an image position and a displayed message. The message is then
 * checked against the DisplayedMessageValidator rules.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using FluentValidation;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Api.Validation.Steps
{
    public sealed class ShowMessageValidation : AbstractValidator<SequenceShowMessage>
    {
        public ShowMessageValidation()
        {
            RuleFor(m => m.DisplayedMessage).NotNull().SetValidator(new DisplayedMessageValidator());
            RuleFor(m => m.ImagePosition).NotNull();
        }
    }
}
