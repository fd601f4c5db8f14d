using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Norlerex.DrariNo.Integration.Infrastructure.Mailing
{
    /// <summary>
    /// Sends through Simple MAPI, so the user's mail program opens the mail for review.
    /// </summary>
    public class EMail : IEMail
    {
        private const int MapiDialog = 0x8;
        private const int MapiLogonUi = 0x1;
        private const int MapiTo = 1, MapiCc = 2, MapiBcc = 3;

        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; } = new List<string>();
        public List<string> Cc { get; } = new List<string>();
        public List<string> Bcc { get; } = new List<string>();
        public List<string> Attachments { get; } = new List<string>();

        public int Send()
        {
            var recipients = To.Select(c => Recipient(c, MapiTo)).Concat(Cc.Select(c => Recipient(c, MapiCc))).Concat(Bcc.Select(c => Recipient(c, MapiBcc))).ToArray();
            var files = Attachments.Select(c => new MapiFileDesc { position = -1, path = c, name = System.IO.Path.GetFileName(c) }).ToArray();
            var message = new MapiMessage { subject = Subject, noteText = Body };
            var handles = new List<IntPtr>();
            try
            {
                message.recips = Array(recipients, handles);
                message.recipCount = recipients.Length;
                message.files = Array(files, handles);
                message.fileCount = files.Length;
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MapiLogonUi | MapiDialog, 0);
            }
            finally
            {
                handles.ForEach(Marshal.FreeHGlobal);
            }
        }

        private static MapiRecipDesc Recipient(string address, int kind) => new MapiRecipDesc { recipClass = kind, name = address, address = "SMTP:" + address };

        private static IntPtr Array<T>(T[] items, List<IntPtr> handles)
        {
            if (items.Length == 0) return IntPtr.Zero;
            var size = Marshal.SizeOf(typeof(T));
            var block = Marshal.AllocHGlobal(size * items.Length);
            handles.Add(block);
            for (int i = 0; i < items.Length; i++) Marshal.StructureToPtr(items[i], block + i * size, false);
            return block;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
