using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model;
using FluentValidation;
using Norlerex.Core.Internationalisation.Language;

namespace Norlerex.Pks.Website.Areas.Settings.Industry40.Webhook
{
    /// <summary>
    /// An inactive webhook can be saved with an empty URL and no events selected.
    /// </summary>
    public sealed class WebhookViewModelValidator : AbstractValidator<WebhookViewModel>
    {
        public WebhookViewModelValidator(ITranslationService translationService)
        {
            //payload URL must be supplied, if this webhook should be active
            RuleFor(x => x.PayloadUrl).NotNull().NotEmpty().When(x => x.IsActive).WithMessage(translationService.Translate("WebhookSettingMustHavePayloadUrlIfIsActive"));

            //if the webhook is active then at least one event must be selected
            RuleFor(x => x.SelectedEventsDict).Must(x => x.ContainsValue(true)).When(x => x.IsActive).WithMessage(translationService.Translate("WebhookSettingChoseAtLeastOneEvent"));
        }
    }
}
