/*
 * Sends one MailMessage per call over a new SmtpClient, built from the settings and disposed when
 * Send returns. If a user name is set, it authenticates with that name and the password; otherwise
 * it uses the default credentials of the running account.
 */
using System.Net;
using System.Net.Mail;

namespace Norlerex.Core.Base.DataAccess.Network.Smtp;

public class DefaultSmtpCommunication : ISmtpCommunication
{
    public void Send(SmtpServerSettings serverSettings, MailMessage message)
    {
        using SmtpClient smtpClient = new SmtpClient(serverSettings.MailServerAddress, serverSettings.MailServerPort);
        smtpClient.EnableSsl = serverSettings.IsSslEnabled;
        smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
        if (!string.IsNullOrEmpty(serverSettings.UserName))
        {
            smtpClient.UseDefaultCredentials = false;
            smtpClient.Credentials = new NetworkCredential(serverSettings.UserName, serverSettings.Password);
        }
        else
        {
            smtpClient.UseDefaultCredentials = true;
        }
        smtpClient.Send(message);
    }
}
