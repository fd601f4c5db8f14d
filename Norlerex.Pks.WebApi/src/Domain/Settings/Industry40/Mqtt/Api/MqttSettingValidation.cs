/*
 * Validates incoming MQTT settings with FluentValidation: flags and fields must be present, and an
 * enabled connection also needs a broker URL and a non-zero port.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;
using FluentValidation;

namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Api
{
    public sealed class MqttSettingValidation : AbstractValidator<MqttSetting>
    {
        public MqttSettingValidation(ITranslationService translationService)
        {
            RuleFor(x => x.IsEnabled).NotNull();

            RuleFor(x => x.EnableSsl).NotNull();
            RuleFor(x => x.AcceptSelfSignedCertificates).NotNull();

            RuleFor(x => x.ConnectionErrorHandling).NotNull();

            // The When clause covers only NotEmpty, which comes before it, so an empty URL is
            // allowed while disabled but the trailing NotNull always applies.
            RuleFor(x => x.BrokerUrl).NotEmpty().When(x => x.IsEnabled).NotNull();

            RuleFor(x => x.BrokerPort)
                .NotNull()
                .Must(port => port >= 0)
                .WithMessage(translationService.Translate("InvalidMqttBrokerPort"));

            // NotEmpty treats an int of 0 as empty, so port 0 passes the check above but fails
            // here when IsEnabled is true.
            RuleFor(x => x.BrokerPort).NotEmpty().When(x => x.IsEnabled);
        }
    }
}
