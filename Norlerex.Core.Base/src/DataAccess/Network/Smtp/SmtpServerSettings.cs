/*
 * Plain settings read by DefaultSmtpCommunication; a null or empty UserName makes it ignore
 * Password.
 */
namespace Norlerex.Core.Base.DataAccess.Network.Smtp;

public class SmtpServerSettings
{
    public bool IsSslEnabled { get; set; }

    public string MailServerAddress { get; set; }

    public int MailServerPort { get; set; }

    public string UserName { get; set; }

    public string Password { get; set; }
}
