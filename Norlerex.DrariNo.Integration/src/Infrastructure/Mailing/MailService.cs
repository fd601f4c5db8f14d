using System.Collections.Generic;

namespace Norlerex.DrariNo.Integration.Infrastructure.Mailing
{
    public class MailService : IMailService
    {
        private readonly IEMail EMail;

        public MailService(IEMail eMail)
        {
            EMail = eMail;
        }

        /// <summary>
        /// A mail program is set up when Windows names a default mail client.
        /// </summary>
        public bool CheckMailClientAvailable()
        {
            var client = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Clients\\Mail", string.Empty, null) as string;
            return !string.IsNullOrEmpty(client);
        }

        public void SendMail(string subject, string body, List<string> to, List<string> cc, List<string> bcc, List<string> attachments)
        {
            EMail.Subject = subject;
            EMail.Body = body;
            EMail.To.AddRange(to);
            EMail.Cc.AddRange(cc);
            EMail.Bcc.AddRange(bcc);
            EMail.Attachments.AddRange(attachments);

            var result = EMail.Send();
            if (result != 0) throw new MailException(result);
        }
    }
}
