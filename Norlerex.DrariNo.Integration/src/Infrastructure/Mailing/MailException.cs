using System;

namespace Norlerex.DrariNo.Integration.Infrastructure.Mailing
{
    [Serializable]
    public class MailException : Exception
    {
        public MailException(int errorCode) : base($"Sending the mail failed with error {errorCode}.")
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}
