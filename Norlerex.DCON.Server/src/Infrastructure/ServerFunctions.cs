/*
 * Sends the answer to a PLC's write, read or read-write request back through the shared static ADS
 * server, one method per request type. All three follow the same order: return quietly when the
 * message wants no answer, return when the return address is null or the invoke id is 0, log the
 * result code, call the matching response function, then log if that call itself fails. Server
 * must be assigned before any answer is sent; if it is null the call throws and the catch only
 * logs it, so the PLC gets no answer.
 */
using Norlerex.DCON.Common.Utilities;
using System;
using System.Globalization;
using TwinCAT.Ads;

namespace Norlerex.DCON.Server.Infrastructure
{
    internal static class ServerFunctions
    {
        /// <summary>
        /// Shared by all three Emit methods and assigned from outside; each answer goes out through
        /// this one server instance.
        /// </summary>
        public static AdsServer Server { get; set; }

        public static void EmitWriteResult(MessageBuffer msg, AdsErrorCode adsError)
        {
            if (!msg.MustSendAnswerToPLC)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    Logger.LogDebug("[EmitWriteResult]: MustSendAnswerToPLC = false. No Answer sent.");
                return;
            }

            // An invoke id of 0 or no return address means there is no request to match, so
            // nothing is sent.
            if (msg.rAddr == null || msg.invokeId == 0)
            {
                Logger.LogDebug("[EmitWriteResult]: rAddr or invokeID invalid!");
                return;
            }
            try
            {
                // Group is padded to five hex digits and the code to four, so group 0x4020 prints
                // as 0x04020 and a code of 1793 prints as 0x0701 followed by (1793=name).
                var okString = string.Format("[EmitWriteResult] >> id:{0} group:0x{1:X5} IndexOffset:0x{2:X} : ",
                    msg.invokeId, msg.indexGroup, msg.indexOffset) +
                    $"0x{Convert.ToInt32(adsError, CultureInfo.InvariantCulture):X4} " +
                    $"({Convert.ToInt32(adsError, CultureInfo.InvariantCulture)}={adsError})";

                // Success is logged at debug level and any other code at error level, so refused
                // requests show up in the error log.
                if (adsError == AdsErrorCode.NoError)
                    Logger.LogDebug(okString);
                else
                    Logger.LogError(okString);

                // A write answer carries only the result code, no data.
                AdsErrorCode err = Server.AdsWriteRes(msg.rAddr, msg.invokeId, adsError);
                if (err != AdsErrorCode.NoError)
                    Logger.LogError(string.Format("AdsWriteRes failed: {0} @ id:{1} Group:0x{2:X5} IndexOffset:0x{3:X}",
                        err, msg.invokeId, msg.indexGroup, msg.indexOffset));
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failed answer never reaches the
                // code that handled the request.
                Logger.LogError(string.Format("[ServerFunctions.EmitWriteResult] Exception: {0}", ex.Message));
            }
        }

        public static void EmitReadResult(MessageBuffer msg, AdsErrorCode adsError)
        {
            if (!msg.MustSendAnswerToPLC)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    Logger.LogDebug("[EmitReadResult]: MustSendAnswerToPLC = false. No Answer sent.");
                return;
            }
            if (msg.rAddr == null || msg.invokeId == 0)
            {
                Logger.LogDebug("[EmitReadResult] rAddr or invokeID invalid!");
                return;
            }
            try
            {
                AdsErrorCode err;

                // Write Log only if wanted
                if (msg.ShouldLogMessage)
                {
                    var okString = string.Format("[EmitReadResult] >> id:{0} group:0x{1:X5} IndexOffset:0x{2:X} : ",
                        msg.invokeId, msg.indexGroup, msg.indexOffset) +
                        $"0x{Convert.ToInt32(adsError, CultureInfo.InvariantCulture):X4} " +
                        $"({Convert.ToInt32(adsError, CultureInfo.InvariantCulture)}={adsError})";

                    if (adsError == AdsErrorCode.NoError)
                        Logger.LogDebug(okString);
                    else
                        Logger.LogError(okString);
                }

                // The length sent is 0 when there is no data, otherwise the buffer length as uint;
                // a 4-byte buffer is answered with length 4 and those 4 bytes.
                err = Server.AdsReadRes(msg.rAddr, msg.invokeId, adsError, msg.data == null ? 0 : Convert.ToUInt32(msg.data.Length), msg.data);
                if (err != AdsErrorCode.NoError)
                    Logger.LogError(string.Format("AdsReadRes failed: {0} @ id:{1} Group:0x{2:X5} IndexOffset:0x{3:X}",
                        err, msg.invokeId, msg.indexGroup, msg.indexOffset));
            }
            catch (Exception ex)
            {
                Logger.LogError(string.Format("[ServerFunctions.EmitReadResult] Exception: {0}", ex.Message));
            }
        }

        public static void EmitReadWriteResult(MessageBuffer msg, AdsErrorCode adsError)
        {
            if (!msg.MustSendAnswerToPLC)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    Logger.LogDebug("[EmitReadWriteResult]: MustSendAnswerToPLC = false. No Answer sent.");
                return;
            }

            if (msg.rAddr == null || msg.invokeId == 0)
            {
                Logger.LogDebug("[EmitReadWriteResult] rAddr or invokeID invalid!");
                return;
            }
            try
            {
                var okString = string.Format("[EmitReadWriteResult] >> id:{0} group:0x{1:X5} IndexOffset:0x{2:X} :",
                    msg.invokeId, msg.indexGroup, msg.indexOffset) +
                    $" 0x{Convert.ToInt32(adsError, CultureInfo.InvariantCulture):X4} " +
                    $"({Convert.ToInt32(adsError, CultureInfo.InvariantCulture)}={adsError})";

                if (adsError == AdsErrorCode.NoError)  
                    Logger.LogDebug(okString);
                else
                    Logger.LogError(okString);

                // Same length rule as for reads: null data is sent with length 0.
                AdsErrorCode err = Server.AdsReadWriteRes(msg.rAddr, msg.invokeId, adsError, msg.data == null ? 0 : Convert.ToUInt32(msg.data.Length), msg.data);
                if (err != AdsErrorCode.NoError)
                    Logger.LogError(string.Format("ReadWrite Error AdsReadWriteRes failed: " +
                        "{0} @ id:{1} Group:0x{2:X5} Offset:0x{3:X}", err, msg.invokeId, msg.indexGroup, msg.indexOffset));
            }
            catch (Exception ex)
            {
                Logger.LogError(string.Format("[ServerFunctions.EmitReadWriteResult] Exception: {0}", ex.Message));
            }
        }
    }
}
