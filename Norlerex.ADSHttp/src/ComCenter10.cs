/*
 * Exposes one ComCenter 10 controller as an ADS device. The constructor builds a CC10Device from
 * the IP held by the base class, and the thread functions pass each ADS write, read and read-write
 * request on to it and then emit the outcome. Reads are sorted first by masked index group and
 * then by offset. Text replies go out as null-terminated ASCII and must fit the client's buffer.
 * Status travels in the inherited adsError field, and exceptions are logged instead of being
 * rethrown.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Norlerex.Common;

namespace Norlerex.ADSHttp
{
    #region Device
    [LicenseProvider(typeof(Norlerex.Common.NorlerexLProv))]
    [Guid("03DEBFF4-40CE-4C5A-B195-A5A0B9555AEE")]
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class ComCenter10 : ASTCommon.XP.ASTCommon
    {
        /// <summary>
        /// Stays null when construction fails or the protected constructor is used; each request
        /// path checks it before touching the device.
        /// </summary>
        private CC10Device cc10 = null;

        /// <summary>
        /// Passes no create data to the base and never builds cc10, so writes and the reads that
        /// need the device answer MACHINENOTRUNNING.
        /// </summary>
        protected ComCenter10() : base(null)
        {
        }

        /// <summary>
        /// The controller address is the IP the base took from the create data. If
        /// construction fails, cc10 stays null and every request reports MACHINENOTRUNNING.
        /// </summary>
        public ComCenter10(DCON.Server.MessageBuffer msg) : base(msg)
        {
            try
            {
                cc10 = new CC10Device(IP.ToString());

            }
            catch (Exception e)
            {
                DCON.Server.Logger.LogError("ComCenter10->" + e.Message);
            }
        }

        public override String Name { get { return "ComCenter 10"; } }

        public override String Type { get { return "ComCenter 10"; } }

        public override void ThreadFuncAdsWrite(DCON.Server.MessageBuffer msg)
        {
            try
            {
                // A failed Write is logged and adsError is set to MACHINENOTRUNNING,
                // which is then sent back as the result.
                if (cc10 != null)
                {
                    try
                    {
                        // The device returns the ADS status itself; msg.data is passed through
                        // Trim0 before being handed over.
                        adsError = cc10.Write(msg.rAddr, msg.invokeId, msg.indexGroup, msg.indexOffset, msg.data.Trim0());
                    }
                    catch (Exception e)
                    {
                        DCON.Server.Logger.LogError(String.Format("[ComCenter10.ThreadFuncAdsWrite] Error @Group:{0:X}Offset:{1:X}:{2}", msg.indexGroup, msg.indexOffset, e.Message));
                        adsError = DCON.Server.AdsErrorCode.MACHINENOTRUNNING;
                    }
                }
                else
                    adsError = DCON.Server.AdsErrorCode.MACHINENOTRUNNING;

                // Runs for success and failure alike, so the client always gets a reply unless
                // emitting itself throws.
                EmitWriteResult(msg, adsError);
            }

            catch (Exception e)
            {
                // An exception here, including one from EmitWriteResult, is only logged and no
                // write result is sent.
                DCON.Server.Logger.LogError("[ComCenter10.ThreadFuncAdsWrite] " + e.Message);
            }

        }

        public override void ThreadFuncAdsRead(DCON.Server.MessageBuffer msg)
        {
            try
            {
                String ln = "";
                int length = 0;
                // Starts as an empty array, so every error path replies with no data.
                byte[] readData = new System.Text.ASCIIEncoding().GetBytes("");
                // Clears bits 12 to 15 of the group before matching, e.g. 0x3A005 becomes 0x30005,
                // so groups that differ only in that nibble share a case.
                uint grp = msg.indexGroup & 0xF0FFF;

                switch (grp)
                {
                    case 0x0000:
                        switch (msg.indexOffset)
                        {
                            case ASTCommon.XP.AST_ReadOffsets.IndexOffset_Read_Ip:
                                if (cc10 != null)
                                {
                                    ln = cc10.Url;
                                    // The strict less-than leaves room for the added terminator:
                                    // with cbLength 16, a 15-character URL becomes 16 bytes and
                                    // fits, while a 16-character one is refused.
                                    if (ln.Length < msg.cbLength)
                                    {
                                        ln += "\0";
                                        length = ln.Length;
                                        readData = new System.Text.ASCIIEncoding().GetBytes(ln);

                                    }
                                    else
                                        adsError = DCON.Server.AdsErrorCode.CLIENTBUFFERTOOSMALL;
                                }
                                else
                                    adsError = DCON.Server.AdsErrorCode.MACHINENOTRUNNING;
                                break;

                            // These three offsets go through Load with the whole message, and
                            // readData stays empty on this path.
                            case ASTCommon.XP.AST_ReadOffsets.IndexOffset_Read_VersionData:
                            case ASTCommon.XP.AST_ReadOffsets.IndexOffset_Read_ToolData:
                            case ASTCommon.XP.AST_ReadOffsets.IndexOffset_Read_SystemData:
                                if (cc10 != null)
                                    adsError = cc10.Load(msg);
                                else
                                    adsError = DCON.Server.AdsErrorCode.MACHINENOTRUNNING;

                                break;

                            // Group 0 with an unknown offset is reported as an invalid interface
                            // key, not as an invalid group.
                            default:
                                adsError = DCON.Server.AdsErrorCode.DEVICE_INVALIDINTFKEY;
                                break;

                        }
                        break;

                    case ASTCommon.XP.AST_ReadOffsets.ReadDateTime:
                    case ASTCommon.XP.AST_ReadOffsets.ReadVersionData:
                    case ASTCommon.XP.AST_ReadOffsets.ReadToolData:
                    case ASTCommon.XP.AST_ReadOffsets.ReadSystemData:
                    case ASTCommon.XP.AST_ReadOffsets.ReadVersiondata_withReload:
                    case ASTCommon.XP.AST_ReadOffsets.ReadToolData_withReload:
                    case ASTCommon.XP.AST_ReadOffsets.ReadSystemData_withReload:
                    case ASTCommon.XP.AST_ReadOffsets.ReadActualData:
                        if (cc10 != null)
                            adsError = cc10.Read(msg.indexGroup, msg.indexOffset, out ln);
                        else
                            adsError = DCON.Server.AdsErrorCode.MACHINENOTRUNNING;

                        // Text is only packed when the device read succeeded; otherwise its error
                        // is kept and the reply carries no data.
                        if (adsError == DCON.Server.AdsErrorCode.NOERR)
                        {
                            // Same size rule as the IP read: the text plus one terminator byte
                            // must not exceed cbLength.
                            if (ln.Length < msg.cbLength)
                            {
                                ln += "\0";
                                length = ln.Length;
                                readData = new System.Text.ASCIIEncoding().GetBytes(ln);

                            }
                            else
                                adsError = DCON.Server.AdsErrorCode.CLIENTBUFFERTOOSMALL;
                        }
                        break;

                    // Any masked group not listed above is rejected without contacting the device.
                    default:
                        adsError = DCON.Server.AdsErrorCode.DEVICE_INVALIDINDEXGROUP;
                        break;
                }
                // The request buffer is reused to carry the reply bytes to EmitReadResult.
                msg.data = readData;
                EmitReadResult(msg, adsError);
            }

            catch (Exception e)
            {
                DCON.Server.Logger.LogError("COMCenter10.ThreadFuncAdsRead->" + e.Message);
            }
        }

        public override void ThreadFuncAdsReadWrite(DCON.Server.MessageBuffer msg)
        {
            try
            {
                // Read-write requests are handled entirely by the base class; this override only
                // catches and logs exceptions.
                base.ThreadFuncAdsReadWrite(msg);
            }
            catch (Exception e)
            {
                DCON.Server.Logger.LogError("COMCenter10.ThreadFuncAdsReadWrite->" + e.Message);
            }
        }

    }
    #endregion
}
