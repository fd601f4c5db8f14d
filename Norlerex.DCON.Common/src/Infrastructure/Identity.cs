using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Norlerex.DCON.Common.Infrastructure
{
    /// <summary>
    /// Passwords are held as SecureString and turned into plain text only where a protocol needs it.
    /// </summary>
    public static class Identity
    {
        public static SecureString ToSecure(this string plain)
        {
            var secure = new SecureString();
            foreach (var c in plain)
                secure.AppendChar(c);
            secure.MakeReadOnly();
            return secure;
        }

        public static string Plain(SecureString secure)
        {
            var ptr = Marshal.SecureStringToGlobalAllocUnicode(secure);
            try
            {
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}
