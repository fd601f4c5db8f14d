/*
 * Declares sending one mail message through the given server settings.
 */
using System.Net.Mail;

namespace Norlerex.Core.Base.DataAccess.Network.Smtp;

public interface ISmtpCommunication
{
    public void Send(SmtpServerSettings serverSettings, MailMessage message);
}
