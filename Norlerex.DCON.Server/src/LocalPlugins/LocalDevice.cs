using Norlerex.Common;
using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.DCON.Interface;
using Norlerex.DCON.Server.Infrastructure;
using Norlerex.DCON.Server.LocalPlugins.Functions.FileCopying;
using Norlerex.DCON.Server.LocalPlugins.Functions.FileInformations;
using Norlerex.DCON.Server.LocalPlugins.Functions.FileSearch;
using Norlerex.DCON.Server.LocalPlugins.Functions.PdfSignature;
using Norlerex.DCON.Server.LocalPlugins.Functions.Ping;
using Norlerex.DCON.Server.LocalPlugins.Functions.Print;
using Norlerex.DCON.Server.LocalPlugins.Functions.TcpConnection;
using Norlerex.DCON.Server.LocalPlugins.Functions.UrlQuery;
using Norlerex.DCON.Server.LocalPlugins.Functions.XmlReader;
using Norlerex.DCON.Server.Utilities;
using Norlerex.DCON.Common.Infrastructure;
using Norlerex.DCON.Common;
using Norlerex.DCON.Common.LocalPlugins.Structs;
using Norlerex.DCON.Common.LocalPlugins.Structs.ExcelReadWrite;
using Norlerex.DCON.Common.LocalPlugins.Structs.ExcelFind;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Norlerex.DCON.Common.LocalPlugins.Structs.FileCopying;
using Norlerex.DCON.Common.LocalPlugins.Structs.Ping;
using Norlerex.DCON.Common.LocalPlugins.Structs.TcpConnection;
using Norlerex.DCON.Server.LocalPlugins.Functions.ExcelReadWrite;
using TwinCAT.Ads;

namespace Norlerex.DCON.Server.LocalPlugins
{
    [Guid("4E4D288B-E6F5-4734-AD58-B4C8B30E9A10")]
    public sealed class LocalDevice : ADSDevice
    {
        #region Fields

        private static readonly object LockObj = new object();
        private static readonly ErrorXmlReader Xml = new ErrorXmlReader();
        private static readonly TcpConnector TcpConnector = new TcpConnector(new SocketFactory());
        private readonly ConcurrentDictionary<string, ADSDevice> LocalDevices = new ConcurrentDictionary<string, ADSDevice>();
        private readonly FileSearchService FileSearchService = new FileSearchService(new System.IO.Abstractions.FileSystem());

        private readonly IFileSystem FileSystem;
        private readonly IHttpClient HttpClient;
        private readonly FileCopyService FileCopyService;
        private readonly UrlQueryHandler UrlQueryHandler;

        private const int CODEPAGE_WESTEUROPEAN = 1252;
        private readonly MouseHookListener MouseListener;
        private static readonly ExcelOperator ExcelOperator = new ExcelOperator();
        #endregion

        #region Constructors

        protected LocalDevice() : base(null)
        {
        }

        public LocalDevice(IFileSystem fileSystem, IHttpClient httpClient)
        {
            FileSystem = fileSystem;
            HttpClient = httpClient;
            FileCopyService = new FileCopyService(FileSystem, HttpClient);
            UrlQueryHandler = new UrlQueryHandler(httpClient);

            // create mouse listener object...
            if (Debugger.IsAttached)
                return;

            MouseClickEvent = new MouseMonitorResult();
            MouseMoveEvent = new MouseMonitorResult();
            MouseMoveEventOld = new MouseMonitorResult();

            MouseListener = new MouseHookListener(new GlobalHooker())
            {
                Enabled = true
            };
            MouseListener.MouseDownExt += MouseListener_MouseDownExt;
            MouseListener.MouseMoveExt += MouseListener_MouseMoveExt;
        }

        #endregion

        #region Properties

        public override string Name => "virtual local device";
        public override string Type => "local device";

        public MouseMonitorResult MouseClickEvent { get; }
        public MouseMonitorResult MouseMoveEvent { get; }
        public MouseMonitorResult MouseMoveEventOld { get; }

        #endregion

        #region Overrides of ADSDevice

        public override void ThreadFuncAdsWrite(MessageBuffer msg)
        {
            AdsErrorCode localADSResult = AdsErrorCode.NoError;
            try
            {
                // S_PLUGIN Write...
                var isPluginCall = false;
                var pluginString = string.Empty;
                uint slotIndependentIndexGroup = msg.indexGroup.SlotIndependentValue();
                switch (slotIndependentIndexGroup)
                {
                    case LocalDeviceKnownOffsets.GroupOffset_Write_CopyPaste:
                        try { localADSResult = HandleClipboardCopyPaste(msg); }
                        catch (Exception ex)
                        {
                            Logger.LogError("[LocalDevice] CopyPaste Exception: " + ex.Message);
                            Logger.LogError(
                                "[LocalDevice] Eventually this window locks The clipboard: " + WindowHelper.GetOpenClipboardWindowText());
                            Logger.LogExtendedDebug("[LocalDevice] CopyPaste Exception:" + ex);
                            localADSResult = AdsErrorCode.DeviceInvalidData;  //is trigger to error routine   
                        }
                        finally
                        {
                            EmitWriteResult(msg, localADSResult);
                        }
                        return;

                    case LocalDeviceKnownOffsets.GroupOffset_Write_PrintFile:
                        var fullFileName = System.Text.Encoding.UTF8.GetString(msg.data).Trim0();
                        try { localADSResult = HandlePrintFile(fullFileName); }
                        catch (Exception ex)
                        {
                            Logger.LogError("[LocalDevice.PrintFile] Exception for file '" + fullFileName + "' : " + ex.Message); // nicht trace, da dies im Fehlerfall auch aufgerufen wird!
                            localADSResult = AdsErrorCode.DeviceInvalidData;  //is trigger to error routine
                        }
                        finally
                        {
                            EmitWriteResult(msg, localADSResult);
                        }
                        return;

                    case LocalDeviceKnownOffsets.GroupOffset_Write_ScrewingGraph:
                        pluginString = KnownPluginTypes.ScrewingGraph;
                        isPluginCall = true;
                        break;
                    case LocalDeviceKnownOffsets.GroupOffset_Write_Browser:
                        pluginString = KnownPluginTypes.BrowserDialog;
                        isPluginCall = true;
                        break;

                    case LocalDeviceKnownOffsets.GroupOffset_Write_FfsCreateGraph:
                        try { adsError = AdsErrorCode.NoError; HandleWriteFfsGraphFile(msg); localADSResult = adsError; }
                        catch (Exception ex)
                        {
                            Logger.LogError("[LocalDevice->ThreadFuncAdsWrite] 0x912 Exception:" + ex.Message);
                            localADSResult = AdsErrorCode.DeviceInvalidData;  //is trigger to error routine
                        }
                        finally
                        {
                            EmitWriteResult(msg, localADSResult);
                        }
                        return;

                    case LocalDeviceKnownOffsets.GroupOffset_Write_CopyMoveFile:
                        try { localADSResult = HandleFileCopyMove(msg.data); }
                        catch (Exception ex)
                        {
                            Logger.LogError("[LocalDevice] FileCopyMove Exception:" + ex.Message);
                            localADSResult = AdsErrorCode.DeviceInvalidData;
                        }
                        finally
                        {
                            EmitWriteResult(msg, localADSResult);
                        }
                        return;
                    case LocalDeviceKnownOffsets.GroupOffset_Write_Excel_Export:
                        try
                        {
                            if (msg.indexOffset == LocalDeviceKnownOffsets.IndexOffset_Write_Excel2SignedPdf)
                            {
                                localADSResult = HandleExcelPdfExport(msg);
                            }
                            else if (msg.indexOffset == LocalDeviceKnownOffsets.IndexOffset_ReadWrite_Excel_MsOfficeOpenSave)
                            {
                                localADSResult = HandleOpenXlsDocumentWithMsOffice(msg.data);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("[LocalDevice] ExcelExport Exception:" + ex.Message);
                            localADSResult = AdsErrorCode.DeviceInvalidData;
                        }
                        finally
                        {
                            EmitWriteResult(msg, localADSResult);
                        }
                        return;
                    case LocalDeviceKnownOffsets.GroupOffset_TcpConnection:
                        {
                            try
                            {
                                switch (msg.indexOffset)
                                {
                                    case LocalDeviceKnownOffsets.IndexOffset_TcpDisconnect_Write:
                                        try { HandleTcpDisconnect(msg); }
                                        catch (Exception ex)
                                        {
                                            Logger.LogError("[LocalDevice] Tcp Disconnect Exception:" + ex.Message);
                                            localADSResult = AdsErrorCode.DeviceInvalidData;
                                        }
                                        break;
                                    case LocalDeviceKnownOffsets.IndexOffset_TcpDisconnectAll_Write:
                                        try { HandleTcpDisconnectAll(); }
                                        catch (Exception ex)
                                        {
                                            Logger.LogError("[LocalDevice] Tcp DisconnectAll Exception:" + ex.Message);
                                            localADSResult = AdsErrorCode.DeviceInvalidData;
                                        }
                                        break;
                                    default:
                                        localADSResult = AdsErrorCode.DeviceInvalidOffset;
                                        break;
                                }
                            }
                            finally
                            {
                                EmitWriteResult(msg, localADSResult);
                            }
                        }
                        return;



                    default:
                        localADSResult = AdsErrorCode.DeviceServiceNotSupported;
                        break;
                }
                if (isPluginCall)
                {
                    if (ServerFunctions.Server.Plugins.TryGetValue(pluginString, out var plugin))
                    {
                        localADSResult = LetPluginHandleTheCommand(msg, plugin, pluginString);
                        if (localADSResult == AdsErrorCode.NoError)
                        {
                            return; //normal end 
                        }
                    }
                    else
                        localADSResult = AdsErrorCode.DeviceClientUnknown;
                }
                else
                {
                    Logger.LogError("[LocalDevice.ThreadFuncAdsWrite]" + $" No valid group offset for Local device: 0x{msg.indexOffset.SlotIndependentValue():X}");
                    localADSResult = AdsErrorCode.DeviceClientUnknown;
                }

                adsError = localADSResult;  //<---- allways error...
            }
            catch (Exception ex)
            {
                Logger.LogError("[LocalDevice.ThreadFuncAdsWrite] Exception:" + ex);
                adsError = AdsErrorCode.InternalError;
            }
            EmitWriteResult(msg, adsError);
        }

        private AdsErrorCode LetPluginHandleTheCommand(MessageBuffer msg, PluginInfo plugin, string pluginTypeString)
        {
            lock (LockObj)
            {
                if (!LocalDevices.ContainsKey(pluginTypeString))
                {
                    // Eine (Local)Device-Instanz für PlugIn anlegen
                    var aLocalDevice = plugin.Typ.CreateInstance<ADSDevice>(msg);
                    if (aLocalDevice == null)
                    {
                        Logger.LogError("[LocalDevice.ThreadFuncAdsWrite] Could not instantiate Local device plugin: '" + pluginTypeString + "'");
                        return AdsErrorCode.DeviceError;
                    }

                    // Events abonnieren...
                    aLocalDevice._LoggerNotification += FormFunctions.LoggerItemAdd;
                    aLocalDevice._LoggerNotificationEx += FormFunctions.LoggerItemAddEx;
                    aLocalDevice._EmitReadResult += ServerFunctions.EmitReadResult;
                    aLocalDevice._EmitReadWriteResult += ServerFunctions.EmitReadWriteResult;
                    aLocalDevice._EmitWriteResult += ServerFunctions.EmitWriteResult;
                    aLocalDevice.DeviceCreateFailure += ServerFunctions.Server.OnDeviceCreateFailure;
                    if (!LocalDevices.TryAdd(pluginTypeString, aLocalDevice))
                    {
                        Logger.LogError("[LocalDevice.ThreadFuncAdsWrite] Could not add device plugin to Local device list: '" + pluginTypeString + "'");
                        return AdsErrorCode.DeviceError;
                    }
                }

                // ...und Schreibvorfall für PlugIn ausführen
                LocalDevices[pluginTypeString].Write_Synchronous(msg);
            }
            return AdsErrorCode.NoError;
        }

        public override void ThreadFuncAdsRead(MessageBuffer msg)
        {
            AdsErrorCode localADSResult = AdsErrorCode.NoError;
            uint slotIndependentIndexGroup = 0;
            try
            {
                var buffer = Array.Empty<byte>();
                slotIndependentIndexGroup = msg.indexGroup & 0xFF0FFF;
                if (slotIndependentIndexGroup == LocalDeviceKnownOffsets.GroupOffset_Read_Mouse)
                {
                    localADSResult = HandleMouseEvents(msg, out buffer);
                }
                msg.data = buffer;
            }
            catch (Exception ex)
            {
                Logger.LogError("[LocalDevice.ThreadFuncAdsRead] " + ex);
            }

            msg.ShouldLogMessage = FormFunctions.ShowMouseMessages;
            EmitReadResult(msg, localADSResult);
        }

        private AdsErrorCode HandleMouseEvents(MessageBuffer msg, out byte[] buffer)
        {
            var mouseMessageStructureSize = 0;
            buffer = Array.Empty<byte>();
            AdsErrorCode localADSResult;
            switch (msg.indexOffset)
            {
                case LocalDeviceKnownOffsets.IndexOffset_Read_GetMouseMoveEvent:
                    if (MouseListener != null && MouseListener.Enabled)
                    {
                        using (var binaryWriter = new BinaryWriter(new MemoryStream()))
                        {
                            if (MouseMoveEventOld != MouseMoveEvent)
                            {
                                // Wert seit dem Start des Scits
                                MouseMoveEvent.Counter += 1;
                                MouseMoveEventOld.Assign(MouseMoveEvent);
                            }

                            binaryWriter.Write(MouseMoveEvent.Counter);
                            binaryWriter.Write(MouseMoveEvent.X);
                            binaryWriter.Write(MouseMoveEvent.Y);
                            if (MouseMoveEvent.Length <= msg.cbLength)
                            {
                                mouseMessageStructureSize = MouseMoveEvent.Length;
                            }

                            buffer = new byte[mouseMessageStructureSize];
                            binaryWriter.BaseStream.Seek(0, SeekOrigin.Begin);
                            binaryWriter.BaseStream.Read(buffer, 0, mouseMessageStructureSize);
                            localADSResult = AdsErrorCode.NoError;
                        }
                    }
                    else
                        localADSResult = AdsErrorCode.DeviceNotInitialized;
                    break;

                case LocalDeviceKnownOffsets.IndexOffset_Read_GetMouseClickEvent:
                    if (MouseListener != null && MouseListener.Enabled)
                    {
                        using (var binaryWriter = new BinaryWriter(new MemoryStream()))
                        {
                            binaryWriter.Write(MouseClickEvent.Counter);
                            binaryWriter.Write(MouseClickEvent.X);
                            binaryWriter.Write(MouseClickEvent.Y);

                            if (MouseClickEvent.Length <= msg.cbLength)
                            {
                                mouseMessageStructureSize = MouseClickEvent.Length;
                            }

                            buffer = new byte[mouseMessageStructureSize];
                            binaryWriter.BaseStream.Seek(0, SeekOrigin.Begin);
                            binaryWriter.BaseStream.Read(buffer, 0, mouseMessageStructureSize);
                            localADSResult = AdsErrorCode.NoError;
                        }
                    }
                    else
                        localADSResult = AdsErrorCode.DeviceNotInitialized;
                    break;

                default:
                    localADSResult = AdsErrorCode.DeviceInvalidOffset;
                    break;
            }
            return localADSResult;
        }

        public override void ThreadFuncAdsReadWrite(MessageBuffer msg)
        {

            try
            {
                adsError = AdsErrorCode.NoError;
                var buffer = new byte[msg.cbReadLength];

                switch (msg.indexGroup & 0xF0FFF)
                {
                    case LocalDeviceKnownOffsets.GroupOffset_ReadWrite_XMLReader:
                        buffer = HandleXmlReadRequest(msg);
                        break;
                    case LocalDeviceKnownOffsets.GroupOffset_ReadWrite_DiskFreeSpace:
                        buffer = HandleReadDiskFreeSpace(msg);
                        Logger.LogDebug("[FileSystem.GetTotalFreeSpace] Result:" + Encoding.UTF8.GetString(buffer));
                        break;
                    case LocalDeviceKnownOffsets.GroupOffset_ReadWrite_GetFileInfo:
                        buffer = HandleReadFileInfos(msg);
                        Logger.LogDebug("[FileSystem.GetFileInfo] Result:" + Encoding.UTF8.GetString(buffer));
                        break;
                    case LocalDeviceKnownOffsets.GroupOffset_ReadWrite_FileSearch:
                        adsError = HandleFileSearch(msg, out buffer);
                        break;
                    case LocalDeviceKnownOffsets.GroupOffset_ReadWrite_Excel:
                        if (msg.indexOffset == LocalDeviceKnownOffsets.IndexOffset_ReadWrite_Excel_Read || msg.indexOffset == LocalDeviceKnownOffsets.IndexOffset_ReadWrite_Excel_Write)
                        {
                            
                            adsError = HandleExcelReadWrite(msg, ref buffer);
                        }
                        else if (msg.indexOffset == LocalDeviceKnownOffsets.IndexOffset_ReadWrite_Excel_Find)
                        {
                            adsError = HandleExcelFind(msg, ref buffer);
                        }
                        else
                        {
                            adsError = AdsErrorCode.DeviceInvalidOffset;
                        }
                        break;
                    case LocalDeviceKnownOffsets.GroupOffset_ReadWrite_PingIp:
                        adsError = HandlePing(msg, out buffer);
                        break;
                    case LocalDeviceKnownOffsets.GroupOffset_TcpConnection:
                        adsError = HandleTcpConnection(msg, ref buffer);
                        break;
                    case LocalDeviceKnownOffsets.GroupOffset_ReadWrite_UrlQuery:
                        adsError = HandleUrlQuery(msg, out buffer);
                        break;
                    default:
                        adsError = AdsErrorCode.DeviceInvalidGroup;
                        break;
                }
                msg.data = buffer;
            }
            catch (Exception ex)
            {
                Logger.LogError("[LocalDevice.ThreadFuncAdsReadWrite] " + ex);
                adsError = AdsErrorCode.InternalError;
            }
            EmitReadWriteResult(msg, adsError);
        }

        private AdsErrorCode HandleClipboardCopyPaste(MessageBuffer msg)
        {
            adsError = AdsErrorCode.NoError;
            var clipboardText = PlcUtil.StringFromPlcByteArray(msg.data);
            switch (msg.indexOffset)
            {
                case 1:
                    Clipboard.Clear();
                    Logger.LogDebug("[SetClipboardString] '" + clipboardText + "'");
                    Clipboard.SetText(clipboardText);
                    break;
                case 2:
                    Clipboard.Clear();
                    Clipboard.SetText(clipboardText);
                    Thread.Sleep(50);
                    Logger.LogDebug("[SetClipboardString] Pasting '" + clipboardText + "' to current focused Window (" + WindowHelper.GetCaptionOfActiveWindow() + ")");
                    SendKeys.SendWait("^(v)");
                    break;
                default:
                    adsError = AdsErrorCode.DeviceInvalidOffset;
                    break;
            }
            return adsError;
        }

        private AdsErrorCode HandleExcelFind(MessageBuffer msg, ref byte[] resultData)
        {
            var excelFindCommand = msg.data.ToStructureVerifyPackMode<ExcelFindCommandPayload>("HandleExcelFind");

            if (!FileSystem.File.Exists(excelFindCommand.Path))
                return AdsErrorCode.DeviceNotFound;

            return !ExcelOperator.Find(excelFindCommand, ref resultData) ? AdsErrorCode.DeviceSymbolNotFound : AdsErrorCode.NoError;
        }

        private static AdsErrorCode HandleExcelReadWrite(MessageBuffer msg, ref byte[] resultData)
        {
            //ExcelReadWritePayload
            var excelCommand = msg.data.ToStructureVerifyPackMode<ExcelReadWritePayload>("HandleExcelReadWrite");

            Logger.LogDebug($"[HandleExcelReadWrite] payload: {excelCommand}");

            if (!File.Exists(excelCommand.Path))
            {
                Logger.LogError("[HandleExcelReadWrite] File does not exist: '" + excelCommand.Path + "'");
                return AdsErrorCode.DeviceInvalidData;
            }
            switch (msg.indexOffset)
            {
                case LocalDeviceKnownOffsets.IndexOffset_ReadWrite_Excel_Read:  //read
                    if (ExcelOperator.Read(excelCommand))
                    {
                        resultData = BuildResultArray(excelCommand);
                    }
                    else
                    {
                        return AdsErrorCode.InternalError;
                    }
                    break;
                case LocalDeviceKnownOffsets.IndexOffset_ReadWrite_Excel_Write:
                    if (!ExcelOperator.Write(excelCommand))
                    {
                        return AdsErrorCode.InternalError;
                    }
                    break;
                default:
                    return AdsErrorCode.DeviceInvalidOffset;
            }

            return AdsErrorCode.NoError;
        }
        private static AdsErrorCode HandleExcelPdfExport(MessageBuffer msg)
        {
            var excelCommand = msg.data.ToStructureVerifyPackMode<ExcelExportPayload>("HandleExcelPdfExport");

            Logger.LogDebug($"[HandleExcelExport] payload: {excelCommand}");

            if (!File.Exists(excelCommand.SourceFullFileName))
            {
                Logger.LogError("[HandleExcelExport] File does not exist: '" + excelCommand.SourceFullFileName + "'");
                return AdsErrorCode.DeviceInvalidData;
            }
            var signer = new PdfSigner();

            return !ExcelOperator.Export(excelCommand, signer) ? AdsErrorCode.InternalError : AdsErrorCode.NoError;
        }

        private AdsErrorCode HandleOpenXlsDocumentWithMsOffice(byte[] data)
        {
            var fileName = ByteFunctions.BarraytoS(data).Trim0();

            if (!FileSystem.File.Exists(fileName))
            {
                Logger.LogError("[HandleExcelExport] File does not exist: '" + fileName + "'");
                return AdsErrorCode.DeviceInvalidData;
            }

            return !ExcelOperator.OpenAndSaveDocumentWithMsOffice(fileName) ? AdsErrorCode.InternalError : AdsErrorCode.NoError;
        }

        private static byte[] BuildResultArray(ExcelReadWritePayload payload)
        {
            var result = new ExcelReadWriteResult()
            {
                ValueType = ExcelReadWriteDataType.Empty
            };
            switch (payload.ValueType)
            {
                case ExcelReadWriteDataType.Double:
                    result.DoubleData = payload.DoubleData;
                    result.ValueType = ExcelReadWriteDataType.Double;
                    break;
                case ExcelReadWriteDataType.Integer:
                    result.IntegerData = payload.IntegerData;
                    result.ValueType = ExcelReadWriteDataType.Integer;
                    break;
                case ExcelReadWriteDataType.String:
                    result.StringData = payload.StringData;
                    result.ValueType = ExcelReadWriteDataType.String;
                    break;
            }
            return ByteFunctions.ToByteArray(result);
        }

        private byte[] HandleXmlReadRequest(MessageBuffer msg)
        {
            byte[] buffer;

            adsError = Xml.Define(msg.data);
            if (adsError == AdsErrorCode.NoError)
            {
                var errorText = Xml.Retrieve(msg.indexOffset);

                if (errorText.Length > 0)
                {
                    Logger.LogDebug("[Read XML-Text] Result: \"" + errorText + "\"");

                    var encoding = Xml.Language.ToUpperInvariant() == "DEUTSCH" ? Encoding.GetEncoding(CODEPAGE_WESTEUROPEAN) : Encoding.UTF8;

                    if (encoding.GetByteCount(errorText) < msg.cbReadLength)
                    {
                        buffer = encoding.GetBytes(errorText + "\0");
                        adsError = AdsErrorCode.NoError;
                    }
                    else
                    {
                        adsError = AdsErrorCode.DeviceInvalidSize;
                        buffer = Array.Empty<byte>();
                    }
                }
                else
                {
                    adsError = AdsErrorCode.DeviceSymbolNotFound;
                    buffer = Array.Empty<byte>();
                    Logger.LogWarning(string.Format("[Read XML-Text] Text is empty for Offset: {0}", msg.indexOffset));
                }
            }
            else
            {
                buffer = Array.Empty<byte>();
                Logger.LogWarning(string.Format("[Read XML-Text] No Text found for Offset: {0}", msg.indexOffset));
            }
            return buffer;
        }

        private static AdsErrorCode HandlePrintFile(string fullFileName)
        {
            if (string.IsNullOrWhiteSpace(fullFileName))
                throw new ArgumentException("fullFileName", $"[LocalDevice.PrintFile] Parameter 'fullFileName' may not be empty.");
            if (!File.Exists(fullFileName))
                return AdsErrorCode.DeviceSymbolNotFound;

            Logger.LogDebug("[LocalDevice.PrintFile] printing file:'" + fullFileName + "' ... ");

            var printProcess = new PrintProcess();
            var success =  AsyncHelper.RunSync(printProcess.PrintFileAsync, fullFileName);
            return !success ? AdsErrorCode.DeviceError : AdsErrorCode.NoError;
        }

        private byte[] HandleReadDiskFreeSpace(MessageBuffer msg)
        {
            var fileName = (Encoding.UTF8.GetString(msg.data, 0, msg.data.Length).Trim0().ToUpperInvariant());
            Logger.LogDebug("[FileSystem.GetTotalFreeSpace] Query Directory:" + fileName);
            var result = GetTotalFreeSpace(fileName);
            if (result == string.Empty || result == "0/0")
            {
                Logger.LogError($"{nameof(FileSystem)}.{nameof(GetTotalFreeSpace)}() FAILED. result={result}");
                adsError = AdsErrorCode.ClientInvalidParameter;
            }

            if (adsError != AdsErrorCode.NoError)
            {
                return Encoding.UTF8.GetBytes("\0");
            }
            if (Encoding.UTF8.GetByteCount(result) < msg.cbReadLength)
            {
                return Encoding.UTF8.GetBytes(result + "\0");
            }

            adsError = AdsErrorCode.DeviceInvalidSize;

            return Encoding.UTF8.GetBytes("\0");
        }

        public string GetTotalFreeSpace(string driveName)
        {
            var driveToComp = FileSystem.Path.GetPathRoot(driveName).ToUpperInvariant().Replace("\\", "\\");
            var allDrives = FileSystem.DriveInfo.GetDrives().Where(x => x.IsReady);
            foreach (var lDrive in allDrives)
            {
                if (lDrive.DriveType != DriveType.Network)
                {
                    var lName = lDrive.Name.ToUpperInvariant();
                    if (lName.Equals(driveToComp, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return Convert.ToString(lDrive.AvailableFreeSpace, 10) + "/" + Convert.ToString(lDrive.TotalSize, 10);
                    }
                }
                else
                {
                    // Handling of Networkdrive
                    if (driveToComp.StartsWith("\\"))
                    {
                        var networkDriveUncPath = Norlerex.FileSystem.GetUNCPathFromNetworkdrive(lDrive.Name);
                        if (networkDriveUncPath.ToUpperInvariant().Equals(driveToComp, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return Convert.ToString(lDrive.AvailableFreeSpace, 10) + "/" + Convert.ToString(lDrive.TotalSize, 10);
                        }
                    }
                }
            }
            return string.Empty;
        }

        private byte[] HandleReadFileInfos(MessageBuffer msg)
        {
            var fileName = (Encoding.UTF8.GetString(msg.data, 0, msg.data.Length).Trim0()).ToLower(CultureInfo.CurrentCulture);

            if (!FileSystem.File.Exists(fileName))
            {
                adsError = AdsErrorCode.DeviceInvalidData;
            }
            else
            {
                var fileInfoCollector = new ReadFileInfo(FileSystem);
                var result = fileInfoCollector.GetFileInfo(fileName);
                return ByteFunctions.ToByteArray(result);
            }

            return Array.Empty<byte>();
        }

        public AdsErrorCode HandleFileCopyMove(byte[] data)
        {
            var payload = data.ToStructureVerifyPackMode<FileCopyMovePayload>("HandleFileCopyMove");
            return FileCopyService.Copy(payload);
        }

        private AdsErrorCode HandleFileSearch(MessageBuffer msg, out byte[] result)
        {
            var useRegex = false;
            result = Array.Empty<byte>();

            switch (msg.indexOffset)
            {
                case LocalDeviceKnownOffsets.IndexOffset_FileSearch:
                    break;
                case LocalDeviceKnownOffsets.IndexOffset_FileSearchAndDelete:
                    useRegex = true;
                    break;
                default:
                    return AdsErrorCode.DeviceInvalidOffset;
            }

            try
            {
                var searchResult = FileSearchService.Search(msg.data, useRegex);
                result = ByteFunctions.ToByteArray(searchResult);
                return AdsErrorCode.NoError;
            }
            catch (Exception ex)
            {
                Logger.LogError("[LocalDevice.HandleFileSearch] " + ex);
                return AdsErrorCode.DeviceError;
            }
        }

        /// <summary>
        /// This methods handles the write operations to the 'WriteFfsGraphFile' symbol
        /// If the file was written, it will call the 'Bin2csv' to convert the stored binary
        /// curve to a csv file. 
        /// </summary>
        /// <param name="msg">The message with the payload for the write action.</param>
        private void HandleWriteFfsGraphFile(MessageBuffer msg)
        {
            if (msg.data == null) { throw new ArgumentNullException(nameof(msg.data)); }

            using (var dataStream = new MemoryStream(msg.data))
            {
                var data = new byte[255];
                var readBytes = dataStream.Read(data, 0, data.Length);
                if (readBytes <= 0) { return; }

                var fileName = Encoding.ASCII.GetString(data, 0, data.Length).Trim0();

                EnsureDirectoryExists(fileName);

                Logger.LogInformation("[LocalDevice.HandleWriteFfsGraphFile] Write Graph File to: " + fileName);
                CreateGraphFile(dataStream, fileName);

                switch (msg.indexOffset)
                {
                    case 0:
                        break;
                    case 1:
                    case 2: // create additional *.csv
                        var keepBinaryFile = msg.indexOffset == 2;
                        ConvertFile(fileName, keepBinaryFile);
                        break;
                    default:
                        adsError = AdsErrorCode.DeviceInvalidOffset;
                        break;
                }
            }
        }

        /// <summary>
        /// Ensure that the directory of the file exists. 
        /// If it does not exist, it will be created.
        /// </summary>
        /// <param name="fileName">The file where the aprent directory has to be checked.</param>
        private static void EnsureDirectoryExists(string fileName)
        {
            var directory = Path.GetDirectoryName(fileName);
            if (directory != null && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// Convert the binary graph data to a csv file.
        /// </summary>
        /// <param name="fileName">The binary file to convert.</param>
        /// <param name="keepBinaryFile">If flag is set, the original file will be kept.</param>
        private void ConvertFile(string fileName, bool keepBinaryFile)
        {
            // Prepare the bin2csv
            var bin2CsvExe = Path.Combine(Tools.ApplicationPath, "bin2csv.exe");
            bin2CsvExe = bin2CsvExe.Replace("file:\\", "");

            if (!File.Exists(bin2CsvExe))
            {
                FormFunctions.LoggerItemAddEx(
                    $"[LocalDevice.HandleWriteFfsGraphFile] bin2csv.exe not found! (Path= '{bin2CsvExe}')", LogMessageType.ApplicationError);
                adsError = AdsErrorCode.DeviceSymbolNotFound;
                return;
            }

            var csvPath = BuildCsvPath(fileName);

            if (fileName.IndexOfAny(new[] { '\'', '"' }) >= 0)
            {
                FormFunctions.LoggerItemAddEx(
                    $"[LocalDevice.HandleWriteFfsGraphFile] Invalid characters in file name '{fileName}'", LogMessageType.ApplicationError);
                adsError = AdsErrorCode.DeviceInvalidData;
                return;
            }

            const int exitTimeout = 5000; // 5s
            var processStartInfo = new ProcessStartInfo(bin2CsvExe, $"'{fileName}' '{csvPath}' 0")
            {
                WindowStyle = ProcessWindowStyle.Hidden
            };

            var process = System.Diagnostics.Process.Start(processStartInfo);
            var processExitedSuccessfully = false;
            if (process != null)
            {
                processExitedSuccessfully = process.WaitForExit(exitTimeout);
            }

            if (!processExitedSuccessfully)
            {
                var exitCode = process != null && process.HasExited ? process.ExitCode : -1;
                FormFunctions.LoggerItemAddEx(
                    $"[LocalDevice.HandleWriteFfsGraphFile] bin2csv Wait Timeout. ExitCode={exitCode}", LogMessageType.Warning);
            }
            else
            {
                FormFunctions.LoggerItemAddEx(
                    $"[LocalDevice.HandleWriteFfsGraphFile] bin2csv ExitCode={process.ExitCode}", LogMessageType.Debug);
            }

            Thread.Sleep(50);

            if (File.Exists(csvPath))
            {
                if (!keepBinaryFile)
                {
                    File.Delete(fileName);
                }
            }
            else
            {
                FormFunctions.LoggerItemAddEx(
                    $"[LocalDevice.HandleWriteFfsGraphFile] Error: The CSV-File '{csvPath}' does not exist!",
                    LogMessageType.ApplicationError);
                adsError = AdsErrorCode.ClientError;
            }
        }

        private static string BuildCsvPath(string fileName)
        {
            var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);

            var locationOfFile = Path.GetDirectoryName(fileName);
            if (locationOfFile == null)
            {
                throw new ArgumentException($"No directory can be extracted for the path '{fileName}'");
            }
            return Path.Combine(locationOfFile, fileNameWithoutExtension + ".csv");
        }

        private static void CreateGraphFile(Stream dataStream, string fileName)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Create))
            {
                var data = new byte[dataStream.Length - dataStream.Position];
                var readBytes = dataStream.Read(data, 0, (int)(dataStream.Length - dataStream.Position));
                if (readBytes <= 0) { return; }

                using (var tempMemoryStream = new MemoryStream(data))
                using (var binWriter = new BinaryWriter(fileStream, Encoding.Unicode))
                {
                    tempMemoryStream.WriteTo(binWriter.BaseStream);
                }
                Logger.LogDebug("[LocalDevice.HandleWriteFfsGraphFile] Graph-File written to: " + fileName);
            }
        }

        private void MouseListener_MouseDownExt(object sender, MouseEventExtArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            MouseClickEvent.Counter += 1;
            MouseClickEvent.X = Convert.ToInt16(e.X);
            MouseClickEvent.Y = Convert.ToInt16(e.Y);
        }

        private void MouseListener_MouseMoveExt(object sender, MouseEventExtArgs e)
        {
            MouseMoveEvent.X = Convert.ToInt16(e.X);
            MouseMoveEvent.Y = Convert.ToInt16(e.Y);
        }

        #endregion


        #region TCP-Client

        private static void HandleTcpDisconnectAll()
        {
            TcpConnector.DisconnectAll();
        }

        private static void HandleTcpDisconnect(MessageBuffer msg)
        {
            var sessionId = Encoding.UTF8.GetString(msg.data).Trim0();
            TcpConnector.Disconnect(sessionId);
        }

        private static AdsErrorCode HandlePing(MessageBuffer msg, out byte[] msgBuffer)
        {
            msgBuffer = Array.Empty<byte>();

            try
            {
                var command = msg.data.ToStructureVerifyPackMode<PingPayload>("HandlePing");
                var result = PingHelper.PingIp(command.IpAddress, command.PingCount, command.TimeoutMs);
                msgBuffer = Encoding.UTF8.GetBytes(result + "\0");
            }
            catch (Exception ex)
            {
                Logger.LogError("[LocalDevice] Ping Exception:" + ex.Message);
                return AdsErrorCode.InternalError;
            }
            return AdsErrorCode.NoError;
        }

        private static AdsErrorCode HandleTcpConnection(MessageBuffer msg, ref byte[] msgBuffer)
        {
            var localADSResult = AdsErrorCode.NoError;
            switch (msg.indexOffset)
            {
                case LocalDeviceKnownOffsets.IndexOffset_TcpConnect_ReadWrite:
                    try { localADSResult = HandleTcpConnect(msg, out msgBuffer); }
                    catch (Exception ex)
                    {
                        Logger.LogError("[LocalDevice] Tcp Connect:" + ex.Message);
                        localADSResult = AdsErrorCode.InternalError;
                    }
                    break;
                case LocalDeviceKnownOffsets.IndexOffset_TcpSendMessage_ReadWrite:
                    try { localADSResult = HandleTcpSendMessage(msg, out msgBuffer); }
                    catch (TcpNoDataException nodataEx)
                    {
                        Logger.LogError("[LocalDevice] Tcp Send => TcpNoData:" + nodataEx.Message);
                        localADSResult = AdsErrorCode.DeviceInvalidData;
                    }
                    catch (TcpConnectionLostException lostEx)
                    {
                        Logger.LogError("[LocalDevice] Tcp Send => TcpConnectionLost:" + lostEx.Message);
                        localADSResult = AdsErrorCode.HostUnreachable; //reuse from error code reference
                    }
                    catch (TimeoutException timeoutExp)
                    {
                        Logger.LogError("[LocalDevice] Tcp Send => Timeout:" + timeoutExp.Message);
                        localADSResult = AdsErrorCode.DeviceTimeOut;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError("[LocalDevice] Tcp Send:" + ex.Message);
                        localADSResult = AdsErrorCode.InternalError;
                    }
                    break;
                default:
                    localADSResult = AdsErrorCode.DeviceInvalidOffset;
                    break;
            }

            return localADSResult;
        }

        private static AdsErrorCode HandleTcpConnect(MessageBuffer msg, out byte[] msgBuffer)
        {
            var connectPayload = msg.data.ToStructureVerifyPackMode<TcpConnectPayload>("HandleTcpConnect");
            var result = TcpConnector.Connect(connectPayload.Server, connectPayload.Port);
            result += "\0";

            if (string.IsNullOrWhiteSpace(result))
            {
                msgBuffer = Array.Empty<byte>();
                return AdsErrorCode.ClientPortNotOpen;
            }
            

            msgBuffer = ByteFunctions.toByteArray(result);
            return AdsErrorCode.NoError;
        }

        private static AdsErrorCode HandleTcpSendMessage(MessageBuffer msg, out byte[] msgBuffer)
        {
            var msgPayload = msg.data.ToStructureVerifyPackMode<TcpSendMessagePayload>("HandleTcpSendMessage");
            var result = TcpConnector.Send(msgPayload.SessionId, msgPayload.Message, msgPayload.Timeout, msgPayload.Delimiter);
            result += "\0";
            msgBuffer = ByteFunctions.toByteArray(result);
            return AdsErrorCode.NoError;
        }

        private AdsErrorCode HandleUrlQuery(MessageBuffer msg, out byte[] msgBuffer)
        {
            var queryInput = ByteFunctions.ToStructure<UrlQueryInput>(msg.data);
            var result = AsyncHelper.RunSync(UrlQueryHandler.HandleQueryAsync, queryInput);

            msgBuffer = ByteFunctions.ToByteArray(result);
            return AdsErrorCode.NoError;
        }

        #endregion
    }
}
