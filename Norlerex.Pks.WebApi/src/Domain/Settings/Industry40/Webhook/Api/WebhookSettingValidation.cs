/*
 * Validates incoming webhook settings with FluentValidation and translated error messages. An
 * active webhook must have a payload URL and at least one selected event.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model;
using FluentValidation;

namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Api
{
    public sealed class WebhookSettingValidation : AbstractValidator<WebhookSetting>
    {
        public WebhookSettingValidation(ITranslationService translationService)
        {
            RuleFor(x => x.IsActive).NotNull();
            RuleFor(x => x.TrustSelfSignedCertificates).NotNull();
            // SelectionOfEvents must never be null, even while the webhook is inactive.
            RuleFor(x => x.SelectionOfEvents).NotNull();

            RuleFor(x => x.PayloadUrl).NotEmpty().When(x => x.IsActive)
                .WithMessage(translationService.Translate("WebhookSettingMustHavePayloadUrlIfIsActive"));

            // When IsActive is true, the selection must also contain at least one event; an empty
            // list is accepted only while inactive.
            RuleFor(x => x.SelectionOfEvents).NotEmpty().When(x => x.IsActive)
                .WithMessage(translationService.Translate("WebhookSettingChoseAtLeastOneEvent"));
        }
    }
}
