/*
 * Pairs group offsets, which pick a local function family, with index offsets, which pick an
 * operation inside that family. Most groups named Write sit below 0x10000, and the read and
 * read-write groups start at 0x10000. The Excel export group is the exception: it is named Write
 * but has the value 0x10040.
 */
namespace Norlerex.DCON.Server.LocalPlugins;

#region AssignmentDeviceKnownOffsets

/// <summary>
/// Index values repeat across groups. For example, 0x1 means mouse move, TCP connect or file search
/// depending on the group, so an index has meaning only together with its group. Excel export and
/// Excel read share group 0x10040, and their indexes keep the operations apart: 0x0 read, 0x1
/// write, 0x2 find, 0x3 signed PDF export and 0x11 Office open and save. As a worked case, group
/// 0x10060 with index 0x4 selects sending a TCP message, while index 0x3 in the same group
/// disconnects all sessions.
/// </summary>
public static class LocalDeviceKnownOffsets
{
    // Functions.Action.CopyPaste
    public const int GroupOffset_Write_CopyPaste = 0x5;

    // Functions.Action.ScrewingGraph
    public const int GroupOffset_Write_ScrewingGraph = 0x910;

    // Functions.Action.Browser
    public const int GroupOffset_Write_Browser = 0x911;

    // Functions.Action.FfsCreateGraph
    public const int GroupOffset_Write_FfsCreateGraph = 0x912;

    // Functions.Action.CopyMoveFile
    public const int GroupOffset_Write_CopyMoveFile = 0x913;

    // Functions.Action.PrintFile
    public const int GroupOffset_Write_PrintFile = 0x914;

    // Functions.Action.ExcelToPdf
    public const int GroupOffset_Write_Excel_Export = 0x10040;


    // Functions.Getter.GetMouseData / Functions.AllFunctions.GetMouseData
    public const int GroupOffset_Read_Mouse = 0x10000;

    // Functions.XXX.XmlReader
    public const int GroupOffset_ReadWrite_XMLReader = 0x10010;

    // Functions.Getter.GetFreeDiskSpace / Functions.XXX.GetDiskFreeSpace
    public const int GroupOffset_ReadWrite_DiskFreeSpace = 0x10020;

    // Functions.Getter.GetFileInfo
    public const int GroupOffset_ReadWrite_GetFileInfo = 0x10030;

    // Functions.FileSearch.* / Functions.XXX.FileSearch
    public const int GroupOffset_ReadWrite_FileSearch = 0x10031;

    // Functions.Getter.ReadExcel / Functions.XXX.ExcelRead
    public const int GroupOffset_ReadWrite_Excel = 0x10040;

    // Functions.Getter.PingIp / Functions.XXX.PingIp
    public const int GroupOffset_ReadWrite_PingIp = 0x10050;

    // Functions.Getter.TcpConnection / Functions.XXX.Getter
    public const int GroupOffset_TcpConnection = 0x10060;

    // Functions.XXX.UrlQuery
    public const int GroupOffset_ReadWrite_UrlQuery = 0x10070;



    // Functions.XXX.GetMouseMoveEvent
    public const int IndexOffset_Read_GetMouseMoveEvent = 0x1;

    // Functions.XXX.GetMouseClickEvent
    public const int IndexOffset_Read_GetMouseClickEvent = 0x2;



    // Functions.Getter.ExcelTo* - SaveAs*
    public const int IndexOffset_ReadWrite_Excel_Read = 0x0;

    // Functions.Setter.WriteToExcel
    public const int IndexOffset_ReadWrite_Excel_Write = 0x1;

    // Functions.Setter.FindInExcel
    public const int IndexOffset_ReadWrite_Excel_Find = 0x2;


    // Functions.Setter.XXX.ExcelToPdf
    public const int IndexOffset_Write_Excel2SignedPdf = 0x3;

    // Functions.XXX.TcpConnect
    public const int IndexOffset_TcpConnect_ReadWrite = 0x1;

    // Functions.XXX.TcpDisconnect
    public const int IndexOffset_TcpDisconnect_Write = 0x2;

    // Functions.XXX.TcpDisconnectAll
    public const int IndexOffset_TcpDisconnectAll_Write = 0x3;

    // Functions.XXX.TcpSendMessage
    public const int IndexOffset_TcpSendMessage_ReadWrite = 0x4;

    // Functions.FileSearch.FileSearch
    public const int IndexOffset_FileSearch = 0x1;

    // Functions.FileSearch.FileSearchAndDelete
    public const int IndexOffset_FileSearchAndDelete = 0x2;

    // Functions.Setter.WriteToExcelStartMsOfficeExportAsPdf or
    // Functions.Setter.WriteToExcelStartMsOfficeExportAsPdfSign
    public const int IndexOffset_ReadWrite_Excel_MsOfficeOpenSave = 0x11;
}

#endregion
