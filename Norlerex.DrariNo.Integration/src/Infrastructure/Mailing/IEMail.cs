using System.Collections.Generic;

namespace Norlerex.DrariNo.Integration.Infrastructure.Mailing
{
    /// <summary>
    /// One mail message; Send hands it to the mail program and gives its result code (0 is success).
    /// </summary>
    public interface IEMail
    {
        string Subject { get; set; }
        string Body { get; set; }
        List<string> To { get; }
        List<string> Cc { get; }
        List<string> Bcc { get; }
        List<string> Attachments { get; }
        int Send();
    }
}
