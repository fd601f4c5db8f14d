/*
 * PDF document properties as four 256-character buffers, embedded in the export request. ToString
 * prints each field in quotes, and a null field shows as empty quotes.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.PdfSignature
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class PdfDocumentInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Author;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Keywords;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Subject;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Title;


        public override string ToString() => "Author: '" + Author + "'; " + "Keywords: '" + Keywords + "'; " + "Subject: '" + Subject + "'; " + "Title: '" + Title + "'; ";
    }
}
