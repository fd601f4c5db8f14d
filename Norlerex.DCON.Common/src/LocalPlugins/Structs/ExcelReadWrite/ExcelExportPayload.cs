/*
 * Export request layout: ten 256-character string buffers for source, target, sheet, certificate
 * and signing details, followed by the PDF document info. ToString lists the fields but prints the
 * certificate password as asterisks, so the password text never appears in its output.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Norlerex.DCON.Common.LocalPlugins.Structs.PdfSignature;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.ExcelReadWrite
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [DebuggerDisplay("SourceFullFileName: {SourceFullFileName}; TargetDirectory: {TargetDirectory}; TargetFileName: {TargetFileName}; SheetName: {SheetName}; CertFullFileName: {CertFullFileName}; CertPassword: {CertPassword};Reason: {Reason}; Contact: {Contact}; Location: {Location}; TimeStampServerUrl: {TimeStampServerUrl}; DocumentInfo: {DocumentInfo}")]
    public class ExcelExportPayload
    {
        /// <summary>
        /// Field order is the byte order of the layout. With Pack 1 each buffer follows the
        /// previous one without padding, so inserting or moving a field shifts every later offset.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string SourceFullFileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string TargetDirectory;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string TargetFileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string SheetName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string CertFullFileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string CertPassword;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Reason;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Contact;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Location;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string TimeStampServerUrl;
        [MarshalAs(UnmanagedType.Struct)]
        public PdfDocumentInfo DocumentInfo;

        /// <summary>
        /// CertPassword is replaced by a fixed mask here, while the other fields are printed as
        /// they are, with null showing as empty.
        /// </summary>
        public override string ToString() => "SourceFullFileName: '" + SourceFullFileName + "'; " + "TargetDirectory: '" + TargetDirectory + "'; " + "TargetFileName: '" + TargetFileName + "'; " + "SheetName: '" + SheetName + "'; " + "CertFullFileName: '" + CertFullFileName + "'; " + "CertPassword [Secured]: '***'; " + "Reason: '" + Reason + "'; " + "Contact [Contact]: '" + Contact + "'" + $"Location: '{Location}'; TimeStampServerUrl: '{TimeStampServerUrl}, DocumentInfo: {DocumentInfo}";
    }
}
