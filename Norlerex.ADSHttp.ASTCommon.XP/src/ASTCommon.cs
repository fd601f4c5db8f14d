/*
 * Bridges ADS requests to an AST device object that a derived class supplies through AST. Each
 * thread function decodes the request's index group and offset, calls the matching AST method and
 * sends one result back through EmitWriteResult, EmitReadResult or EmitReadWriteResult. The
 * constructor reads the host address, user name and password from the connection data carried by
 * the creating message. Index groups are masked with 0xF0FFF before dispatch. String results
 * travel as UTF-8 with a terminating NUL, and structured results are deserialized from JSON and
 * packed with ToByteArray.
 */
using System;
using System.Net;
using System.Security;
using Norlerex.Common;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Utilities;
using Norlerex.UI.Language;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    public abstract class ASTCommon : ADSDevice
    {
        /// <summary>
        /// Parsed from the connection data; stays null when the message is null or parsing fails.
        /// </summary>
        protected IPAddress IP;

        protected string UserName;

        /// <summary>
        /// Taken from the connection data; stays null under the same conditions as IP.
        /// </summary>
        protected SecureString Password;

        #region Properties

        /// <summary>
        /// Device object that every request is delegated to; when it is null, writes and reads
        /// answer DeviceInvalidAccess.
        /// </summary>
        protected virtual ASTDevice AST { get; set; }

        #endregion Properties


        #region Functions

        /// <summary>
        /// A null message returns before Init, so OrderInfo is not set and the connection fields
        /// stay null. A host that is not a numeric IP address makes IPAddress.Parse throw and the
        /// error is logged. Because IP is assigned first, UserName and Password then stay null too.
        /// </summary>
        protected ASTCommon(MessageBuffer msg) : base(msg)
        {
            if (msg == null) return;
            Init();
            try
            {
                if (msg == null) return;
                ConnectionInfo ci = new ConnectionInfo(msg.data);
                IP = IPAddress.Parse(ci.HostAddress);
                UserName = ci.Username;
                Password = ci.Password;
            }
            catch (Exception ex)
            {
                Logger.LogError(@"ASTCommon->" + ex.Message);
            }
        }

        #endregion Functions


        #region Functions

        /// <summary>
        /// Sets the product order data. Under a unit-test run it returns before appending
        /// translation.csv, so the translation file is never loaded in tests.
        /// </summary>
        private void Init()
        {
            OrderInfo = new NorlerexInfo
            {
                OrderNumber = 136244,
                OfficialName = "TEXT_AST_OfficialName_XP",
                ProductNr = 55
            };

			if (IsRunningFromUnitTest)
				return;

            LanguageSwitcher
                .AppendTranslationfile("translation.csv", ',', false);
		}

        #endregion Functions

        #region Overrides

        public override string Name
        {
            get { return "ASTCommon"; }
        }

        /// <summary>
        /// Every normal path ends in one EmitWriteResult call. The code sent is the device's own
        /// result, or DeviceInvalidAccess when AST is null or Write throws. The outer catch handles
        /// failures outside the Write call, such as in emitting, and only logs them.
        /// </summary>
        public override void ThreadFuncAdsWrite(MessageBuffer msg)
        {
            try
            {
                if (AST != null)
                {
                    try
                    {
                        // If Write throws, the catch sets an error code, which is sent as the result.
                        adsError = AST.Write(msg.rAddr, msg.invokeId, msg.indexGroup, msg.indexOffset, msg.data);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(string.Format(@"Error @Group:{0:X}Offset:{1:X}:{2}", msg.indexGroup, msg.indexOffset, ex.Message));
                        adsError = AdsErrorCode.DeviceInvalidAccess;
                    }
                }
                else
                {
                    adsError = AdsErrorCode.DeviceInvalidAccess;
                }
                EmitWriteResult(msg, adsError);
            }
            catch (Exception ex)
            {
                Logger.LogError(@"ASTxx.ThreadFuncAdsWrite->" + ex.Message);
            }
        }

        /// <summary>
        /// Data starts empty and adsError starts at NoError; each case either fills data or sets an
        /// error, and both go out in the single EmitReadResult at the end. Any exception is logged
        /// and answered with DeviceInvalidAccess and empty data.
        /// </summary>
        public override void ThreadFuncAdsRead(MessageBuffer msg)
        {
            try
            {
                String aResult = String.Empty;
                byte[] data = new byte[0];

                adsError = AdsErrorCode.NoError;
                // With no device object no case can run, so an empty DeviceInvalidAccess reply is
                // sent at once.
                if (AST == null)
                {
                    msg.data = data;
                    EmitReadResult(msg, AdsErrorCode.DeviceInvalidAccess);
                    return;
                }
                // The mask keeps bits 0–11 and 16–19. For example, group 0x1005 becomes 0x0005 and
                // is handled by the 0x05 case.
                switch (msg.indexGroup & 0xF0FFF)
                {
                    case 0x0000:
                        switch (msg.indexOffset)
                        {
                            case AST_ReadOffsets.IndexOffset_Read_Ip:
                                aResult = AST.Url;
                                // The string must be shorter than cbLength so the appended NUL
                                // still fits. A 15-character ASCII URL with cbLength 16 gives 16
                                // bytes, while a 16-character URL gives DeviceInvalidSize.
                                if (aResult.Length < msg.cbLength)
                                {
                                    aResult += "\0";
                                    data = System.Text.Encoding.UTF8.GetBytes(aResult);
                                }
                                else adsError = AdsErrorCode.DeviceInvalidSize;
                                break;
                            // These offsets hand the whole message to AST.Load and report only its
                            // error code here; data stays empty.
                            case AST_ReadOffsets.IndexOffset_Read_VersionData:
                            case AST_ReadOffsets.IndexOffset_Read_ToolData:
                            case AST_ReadOffsets.IndexOffset_Read_SystemData:
                                adsError = AST.Load(msg);
                                break;
                            default:
                                adsError = AdsErrorCode.DeviceServiceNotSupported;
                                break;
                        }
                        break;
                    case 0x05:
                        switch (msg.indexOffset)
                        {
                            case 0x00:
                                break;
                            case 0x01:
                                adsError = AST.Read(msg.indexGroup, msg.indexOffset, out aResult);
                                break;
                            default:
                                adsError = AdsErrorCode.DeviceServiceNotSupported;
                                break;
                        }
                        break;
                    // For text results on success, the string plus a NUL is sent as UTF-8 under
                    // the same length rule as the URL case. A device error is passed on unchanged
                    // with empty data.
                    case AST_ReadOffsets.ReadDateTime:
                    case AST_ReadOffsets.ReadVersionData:
                    case AST_ReadOffsets.ReadToolData:
                    case AST_ReadOffsets.ReadSystemData:
                    case AST_ReadOffsets.ReadVersiondata_withReload:
                    case AST_ReadOffsets.ReadToolData_withReload:
                    case AST_ReadOffsets.ReadSystemData_withReload:
                    case AST_ReadOffsets.ReadSpecialProgramData:
                        adsError = AST.Read(msg.indexGroup, msg.indexOffset, out aResult);
                        if (adsError == AdsErrorCode.NoError)
                        {
                            if (aResult.Length < msg.cbLength)
                            {
                                aResult += "\0";
                                data = System.Text.Encoding.UTF8.GetBytes(aResult);
                            }
                            else adsError = AdsErrorCode.DeviceInvalidSize;
                        }
                        break;
                    case AST_ReadOffsets.ReadActualData:
                        adsError = AST.Read(msg.indexGroup, msg.indexOffset, out aResult);
                        if (adsError == AdsErrorCode.NoError)
                        {
                            // Offset 1 returns the latest final values as JSON, which are
                            // converted to the packed LatestFinalValue layout instead of text.
                            if (msg.indexOffset == 1)
                            {
                                var aActLast = Newtonsoft.Json.JsonConvert.DeserializeObject<Structs.ActualData.LatestFinalValue>(aResult);
                                data = aActLast.ToByteArray();
                            }
                            else if (aResult.Length < msg.cbLength)
                            {
                                aResult += "\0";
                                data = System.Text.Encoding.UTF8.GetBytes(aResult);
                            }
                            else adsError = AdsErrorCode.DeviceInvalidSize;
                        }
                        break;
                    // Fieldbus settings arrive as JSON and are sent as packed FieldBusSettings
                    // bytes; any device error is replaced by ClientError.
                    case AST_ReadOffsets.ReadFieldbusSetting:
                        adsError = AST.Read(msg.indexGroup, msg.indexOffset, out aResult);
                        if (adsError == AdsErrorCode.NoError)
                        {
                            var setting = Newtonsoft.Json.JsonConvert.DeserializeObject<Structs.FieldBusSettings>(aResult);
                            data = setting.ToByteArray();
                        }
                        else
                        {
                            adsError = AdsErrorCode.ClientError;
                        }
                        break;
                    case AST_ReadOffsets.ReadProgramInfo:
                        // No null check here: a null program info makes ToByteArray throw, and the
                        // catch then emits an error result.
                        object aProgNfo = AST.ReadProgramInfo(msg.indexOffset);
                        data = aProgNfo.ToByteArray();
                        break;
                    // A null extended program info is reported as DeviceNotFound with empty data,
                    // rather than as an exception.
                    case AST_ReadOffsets.ReadProgramInfoEx:
                        object aProgNfoEx = AST.ReadProgramInfoEx(msg.indexOffset);
                        if (aProgNfoEx != null)
                            data = aProgNfoEx.ToByteArray();
                        else
                            adsError = AdsErrorCode.DeviceNotFound;
                        break;
                    default:
                        adsError = AdsErrorCode.DeviceInvalidGroup;
                        break;
                }
                msg.data = data;
                EmitReadResult(msg, adsError);
            }
            catch (Exception ex)
            {
                Logger.LogError(@"ASTxx.ThreadFuncAdsRead->" + ex.Message);
                msg.data = new byte[0];
                EmitReadResult(msg, AdsErrorCode.DeviceInvalidAccess);
            }
        }

        /// <summary>
        /// Handles combined write-then-read requests: the written bytes carry a query, and the
        /// reply buffer holds cbReadLength zero bytes unless a case replaces it.
        /// EmitReadWriteResult sits after the try, so a reply is still attempted with the last
        /// adsError after a logged exception.
        /// </summary>
        public override void ThreadFuncAdsReadWrite(MessageBuffer msg)
        {
            try
            {
                adsError = AdsErrorCode.NoError;
                // This zero-filled buffer of the requested size is what unknown groups, size
                // errors and unsupported queries send back.
                byte[] data = new byte[msg.cbReadLength];
                switch (msg.indexGroup & 0xF0FFF)
                {
                    case AST_ReadWriteOffsets.ReadGeneralSetting:
                    case AST_ReadWriteOffsets.ReadGeneralSetting_withReload:
                    case AST_ReadWriteOffsets.ReadToolDataByString:
                    case AST_ReadWriteOffsets.ReadToolStateByString:
                    case AST_ReadWriteOffsets.ReadSystemDataByString:
                    case AST_ReadWriteOffsets.ReadToolDataByString_withReload:
                    case AST_ReadWriteOffsets.ReadToolStateByString_withReload:
                    case AST_ReadWriteOffsets.ReadSystemDataByString_withReload:
                        try
                        {
                            // The request payload is decoded as UTF-8 and passed through Trim0
                            // before the query is made.
                            var query = System.Text.Encoding.UTF8.GetString(msg.data).Trim0();
                            String aResult;
                            adsError = AST.ReadByString(msg.indexGroup, query, out aResult);
                            if (adsError == AdsErrorCode.NoError)
                            {
                                // Same rule as on the read path: the result must be shorter than
                                // cbReadLength to leave room for the NUL.
                                if (aResult.Length < msg.cbReadLength)
                                {
                                    aResult += "\0";
                                    data = System.Text.Encoding.UTF8.GetBytes(aResult);
                                }
                                else adsError = AdsErrorCode.DeviceInvalidSize;
                            }
                        }
                        catch (NotImplementedException)
                        {
                            adsError = AdsErrorCode.DeviceServiceNotSupported;
                        }
                        break;
                    case AST_ReadWriteOffsets.NoLoadCurrentAdjustment:
                        try
                        {
                            // The adjustment handler produces both the error code and the reply
                            // bytes. Any exception it throws, including the base class's
                            // NotSupportedException, becomes DeviceInvalidAccess.
                            adsError = AST.NoLoadCurrentAdjustment.Handle(msg, out data);
                        }
                        catch
                        {
                            adsError = AdsErrorCode.DeviceInvalidAccess;
                        }
                        break;
                    default:
                        adsError = AdsErrorCode.DeviceInvalidGroup;
                        break;
                }
                msg.data = data;
            }
            catch (Exception ex)
            {
                Logger.LogError(@"[ASTxx.ThreadFuncAdsReadWrite] " + ex);
            }
            EmitReadWriteResult(msg, adsError);
        }

		#endregion Overrides
	}
}
