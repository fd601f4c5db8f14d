/*
 * Sends HTML e-mails, with or without file attachments, through an injected SMTP component using
 * the server settings held in SmtpServerSettings. Send forwards to SendWithAttachments with an
 * empty attachment list. That method first checks that a server address and a nonzero port are
 * set, then builds a MailMessage and hands it to the SMTP component along with the settings.
 * Callers must assign SmtpServerSettings before sending, because the default instance has an empty
 * server address and fails the check. In the OPC node tree the category sits under "Network".
 */
using System;
using System.Net.Mail;
using Norlerex.Core.Base.DataAccess.Network.Smtp;
using Norlerex.Smart.WebApi.Infrastructure.Exceptions.Configuration;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Mail
{
    // Methods
    public partial class MailCategory : IOpcCategory
    {
        /// <summary>
        /// The default instance has an empty server address, so MailServerIsConfigured stays false
        /// until the caller replaces or fills in these settings.
        /// </summary>
        public SmtpServerSettings SmtpServerSettings { get; set; } = new SmtpServerSettings
        {
            MailServerAddress = string.Empty, UserName = string.Empty, Password = string.Empty
        };

        private readonly ISmtpCommunication SmtpCommunication;

        public MailCategory(ISmtpCommunication smtpCommunication)
        {
            SmtpCommunication = smtpCommunication;
        }

        #region Methods

        /// <summary>
        ///     SmtpServerSettings has to be configures before calling this method.
        /// </summary>
        public void Send(string mailAddressFrom, string[] mailAddressTo, string subject, string content)
        {
            SendWithAttachments(mailAddressFrom, mailAddressTo, subject, content, Array.Empty<string>());
        }

        /// <summary>
        ///     SmtpServerSettings has to be configures before calling this method.
        /// </summary>
        public void SendWithAttachments(string mailAddressFrom, string[] mailAddressesTo, string subject, string content,
            string[] attachmentFilePaths)
        {
            CheckIsConfigured();

            var mailMessage = BuildMailMessage(mailAddressFrom, mailAddressesTo, subject, content, attachmentFilePaths);

            try
            {
                SmtpCommunication.Send(SmtpServerSettings, mailMessage);
            }
            finally
            {
                // Disposing each attachment in finally releases its file whether sending succeeds
                // or throws.
                foreach (var attachment in mailMessage.Attachments)
                    attachment?.Dispose();
            }
        }

        private static MailMessage BuildMailMessage(string mailAddressFrom, string[] mailAddressesTo, string subject,
            string content, string[] attachmentFilePaths)
        {
            var mailMessage = new MailMessage();
            mailMessage.From = new MailAddress(mailAddressFrom);

            foreach (var mailAddressTo in mailAddressesTo) mailMessage.To.Add(mailAddressTo);

            mailMessage.Subject = subject;
            mailMessage.Body = content;
            // Content is always marked as HTML, so plain text passed by callers is rendered as
            // HTML by the mail reader.
            mailMessage.IsBodyHtml = true;

            // Each path becomes one attachment, and a missing file makes the Attachment
            // constructor throw before anything is sent.
            foreach (var attachmentFilePath in attachmentFilePaths)
                mailMessage.Attachments.Add(new Attachment(attachmentFilePath));

            return mailMessage;
        }

        private void CheckIsConfigured()
        {
            if (!MailServerIsConfigured)
                throw new MissingConfigurationException(
                    "SmtpServerSettings for mail server has to be configured before using method 'Send' or 'SendWithAttachments'. Please configure 'MailServerAddress', 'MailServerPort' and if necessary 'UserName', 'Password' and 'IsSslEnabled'.");
        }

        #endregion
    }

    // Interface Params
    public partial class MailCategory
    {
        public string Identifier => "EMailClient";

        public string ParentIdentifier => "Network";

        public string NameLanguageIdentifier => "EMailClient";

        public int SortPriority => 1;

        public string? OptionalBadgeIconIdentifier => null;

        public string[] AdditionalSearchTokens => Array.Empty<string>();
    }

    // Properties
    public partial class MailCategory
    {
        /// <summary>
        /// Username, password and SSL are not checked, so a server without authentication still
        /// counts as configured; either an empty address or a port of 0 gives false.
        /// </summary>
        private bool MailServerIsConfigured => !string.IsNullOrEmpty(SmtpServerSettings.MailServerAddress)
                                               && SmtpServerSettings.MailServerPort != 0;
    }
}
