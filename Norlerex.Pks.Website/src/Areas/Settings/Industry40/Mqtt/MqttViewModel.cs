/*
 * Holds the MQTT settings form: the broker connection fields, the connection error handling
 * choice, and the read-only buffer and connection state. It converts between this form and
 * MqttSetting. The validator requires a broker URL and a non-zero port only when MQTT is enabled,
 * and rejects a negative port at all times.
 */
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using FluentValidation;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Areas.Settings.Industry40.Mqtt
{
    public sealed class MqttViewModel
    {
        public MqttViewModel()
        {
            SelectableConnectionErrorHandlingValues = new List<SelectListItem>();
            ShowAuditButtonInfo = new ModalIconButtonInfo("AuditModalButtonLabel", ButtonType.Info, "", "AuditModal");
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the choices list and the audit button
        /// are always set.
        /// </summary>
        public MqttViewModel(MqttSetting settings) : this()
        {
            IsEnabled = settings.IsEnabled;
            Username = settings.Username;
            Password = settings.Password;
            BrokerUrl = settings.BrokerUrl;
            BrokerPort = settings.BrokerPort;
            CockpitCustomerArea = settings.CockpitCustomerArea;
            EnableSsl = settings.EnableSsl;
            AcceptSelfSignedCertificates = settings.AcceptSelfSignedCertificates;
            ConnectionErrorHandling = settings.ConnectionErrorHandling;
            // Without state info, the five state properties keep their defaults: 0, false and
            // null.
            if (settings.MqttStateInfo != null)
            {
                MqttStateInfoElementsCurrentlyInBuffer = settings.MqttStateInfo.ElementsCurrentlyInBuffer;
                MqttStateInfoMaximumBufferSize = settings.MqttStateInfo.MaximumBufferSize;
                MqttStateInfoIsConnectionEstablished = settings.MqttStateInfo.IsConnectionEstablished;
                MqttStateInfoErrorText = settings.MqttStateInfo.ErrorText;
                MqttStateInfoIsReady = settings.MqttStateInfo.IsReady;
            }
        }

        /// <summary>
        /// Starts empty; nothing in this class fills it.
        /// </summary>
        public IEnumerable<SelectListItem> SelectableConnectionErrorHandlingValues { get; set; }

        [LocalizedDisplayName("MqttIsEnabled")]
        public bool IsEnabled { get; set; }

        [LocalizedDisplayName("Industry40Username")]
        public string Username { get; set; }

        [LocalizedDisplayName("Industry40Password")]
        public string Password { get; set; }

        [LocalizedDisplayName("Industry40BrokerUrl")]
        public string BrokerUrl { get; set; }

        [LocalizedDisplayName("Industry40BrokerPort")]
        public int BrokerPort { get; set; }

        [LocalizedDisplayName("Industry40CockpitCustomerArea")]
        public string CockpitCustomerArea { get; set; }

        [LocalizedDisplayName("Industry40EnableSsl")]
        public bool EnableSsl { get; set; }

        [LocalizedDisplayName("Industry40AcceptSelfSignedCertificates")]
        public bool AcceptSelfSignedCertificates { get; set; }

        [LocalizedDisplayName("Industry40ConnectionErrorHandling")]
        public ConnectionErrorHandling ConnectionErrorHandling { get; set; }

        [LocalizedDisplayName("Industry40ElementsCurrentlyInBuffer")]
        public int MqttStateInfoElementsCurrentlyInBuffer { get; set; }

        [LocalizedDisplayName("Industry40MaximumBufferSize")]
        public int MqttStateInfoMaximumBufferSize { get; set; }

        [LocalizedDisplayName("Industry40IsConnectionEstablished")]
        public bool MqttStateInfoIsConnectionEstablished { get; set; }

        [LocalizedDisplayName("Industry40ErrorText")]
        public string MqttStateInfoErrorText { get; set; }

        [LocalizedDisplayName("Industry40IsReady")]
        public bool MqttStateInfoIsReady { get; set; }

        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        /// <summary>
        /// Always creates a new MqttStateInfo from the five state properties. A model built from a
        /// setting without state info therefore yields zeroed state rather than null.
        /// </summary>
        public MqttSetting ToMqttSetting()
        {
            return new MqttSetting
            {
                Username = Username,
                Password = Password,
                BrokerUrl = BrokerUrl,
                BrokerPort = BrokerPort,
                CockpitCustomerArea = CockpitCustomerArea,
                EnableSsl = EnableSsl,
                IsEnabled = IsEnabled,
                AcceptSelfSignedCertificates = AcceptSelfSignedCertificates,
                ConnectionErrorHandling = ConnectionErrorHandling,
                MqttStateInfo = new MqttStateInfo
                {
                    ElementsCurrentlyInBuffer = MqttStateInfoElementsCurrentlyInBuffer,
                    MaximumBufferSize = MqttStateInfoMaximumBufferSize,
                    IsConnectionEstablished = MqttStateInfoIsConnectionEstablished,
                    ErrorText = MqttStateInfoErrorText,
                    IsReady = MqttStateInfoIsReady
                }
            };
        }
    }

    public sealed class MqttViewModelValidator : AbstractValidator<MqttViewModel>
    {
        /// <summary>
        /// The translation service is used once, at construction, to resolve the port error
        /// message.
        /// </summary>
        public MqttViewModelValidator(ITranslationService translationService)
        {
            // ApplyConditionTo.AllValidators makes the When cover both NotNull and NotEmpty, so a
            // disabled connection may leave the URL empty.
            RuleFor(x => x.BrokerUrl)
                .NotNull()
                .NotEmpty()
                .When(x => x.IsEnabled, ApplyConditionTo.AllValidators);
            // This rule has no condition: a negative port fails even when MQTT is disabled, with
            // the translated InvalidMqttBrokerPort message.
            RuleFor(x => x.BrokerPort)
                .NotNull()
                .Must(port => port >= 0)
                .WithMessage(translationService.Translate("InvalidMqttBrokerPort"));
            // For an int, NotEmpty treats 0 as empty, so an enabled connection needs a port of at
            // least 1. For example, disabled with port 0 passes, enabled with port 0 fails here,
            // and port -1 fails the rule above in either case.
            RuleFor(x => x.BrokerPort)
                .NotEmpty()
                .When(x => x.IsEnabled, ApplyConditionTo.AllValidators);
        }
    }
}
