using System.Collections.Generic;

namespace Norlerex.DrariNo.Integration.Infrastructure.Mailing
{
    /// <summary>
    /// Hands a mail with attachments to the mail program of this computer.
    /// </summary>
    public interface IMailService
    {
        bool CheckMailClientAvailable();

        /// <summary>
        /// Throws MailException with the mail program's error code when the mail is not sent.
        /// </summary>
        void SendMail(string subject, string body, List<string> to, List<string> cc, List<string> bcc, List<string> attachments);
    }
}
