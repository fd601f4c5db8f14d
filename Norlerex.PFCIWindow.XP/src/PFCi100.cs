/*
 * Turns TwinCAT ADS write, read and read-write requests into calls on a PFCI instance and reports
 * each outcome through result events. Writes are dispatched on the slot-independent index group
 * and the index offset: create and delete the device, show and hide dialogs, and switch off, on or
 * soft-on. Reads return the firmware version. Each write and read ends in a finally that emits a
 * result carrying the collected error code. Pfci is null until a create request arrives; other
 * requests before that throw, which is caught and reported as ClientError.
 */
using System;
using System.Text;
using System.Threading;
using Norlerex.Common;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Utilities;
using Norlerex.IPCLib;
using TwinCAT.Ads;
using AdsErrorCode = Norlerex.DCON.Server.AdsErrorCode;

namespace Norlerex.ADS.PFCI
{
    internal class PFCi100 : IDisposable
    {
        /// <summary>
        /// Ads Error Code zur Weitergabe in die TwinCAT Welt
        /// </summary>
        private AdsErrorCode AdsError;
        private bool IsDisposed;
        public PFCI Pfci;

        public PFCi100(MessageBuffer msg)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected void Dispose(bool disposing)
        {
            if (IsDisposed) return;

            if (disposing)
            {
                if (Pfci != null)
                {
                    Pfci.Dispose();
                    Pfci = null;
                }
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Gibt einen Namen dieses Plugins zurück.
        /// </summary>
        public string Name => "PFCi100 Plugin";
        /// <summary>
        /// Gibt den aktuellen Typen des Plugins wieder.
        /// </summary>
        public string Type
        {
            // Keeps the text after the last dot of the runtime type name, so
            // "Norlerex.ADS.PFCI.PFCi100" becomes "PFCi100".
            get
            {
                string typeName = GetType().ToString();
                return typeName.Substring(typeName.LastIndexOf(".", StringComparison.InvariantCultureIgnoreCase) + 1);
            }
        }

        #region Threads

        /// <summary>
        /// Schreibt Funktionen auf das Gerät an den untenstehenden Adressen.
        /// </summary>
        /// <param name="rAddr"></param>
        /// <param name="invokeId"></param>
        /// <param name="aGroup"></param>
        /// <param name="aIndex"></param>
        /// <param name="data"></param>
        public void ThreadFuncAdsWrite(object rAddr, uint invokeId, uint aGroup, uint aIndex, byte[] data)
        {
            try
            {
                // The slot is only used in the log line and the failure callback; dispatch uses
                // the slot-independent part of aGroup.
                var slot = aGroup.GetSlot();
                AdsError = AdsErrorCode.NoError;
                switch (aGroup.SlotIndependentValue())
                {
                    #region Core Special Device

                    case 0x0000: // Core Special Device 0x0000 Registerbereich
                        switch (aIndex)
                        {
                            // init runs on its own thread while this one waits up to 15 s for
                            // ConectedEvent. That event is set only after the connection is
                            // reported and the limit queries have run. On timeout the error is
                            // DeviceTimeOut, the original request is handed to
                            // DeviceCreateFailure, and Pfci stays assigned.
                            case 0x0003: // Create a new Device
                                Pfci = new PFCI(data);
                                var thr = new Thread(() => Pfci.init()) { Name = "PFCi100.init" }; thr.Start();
                                if (Pfci.ConectedEvent.WaitOne(15000, false))
                                {
                                    AdsError = AdsErrorCode.NoError;
                                    // The same bytes init decodes into its struct are read here as
                                    // UTF-8 text for the log line.
                                    var deviceName = Encoding.UTF8.GetString(data, 0, data.Length).Trim0();
                                    string report = $"Device instance created. Slot:{slot} ({Type}@{deviceName})";
                                    FormFunctions.LoggerItemAddEx(report, LogMessageType.Success);
                                }
                                else
                                {
                                    AdsError = AdsErrorCode.DeviceTimeOut;
                                    DeviceCreateFailure?.Invoke(slot, new MessageBuffer
                                    {
                                        rAddr = rAddr,
                                        invokeId = invokeId,
                                        indexGroup = aGroup,
                                        indexOffset = aIndex,
                                        data = data
                                    });
                                }
                                break;

                            // Success is reported before the teardown; the finally block below
                            // emits its own result for the same invokeId as well.
                            case 0x0002: // Delete the device
                                var writeResult = new MessageDataWriteResult
                                {
                                    netID = ((AmsAddress)rAddr).NetId.ToString(),
                                    port = ((AmsAddress)rAddr).Port,
                                    invokeId = invokeId,
                                    adsError = 0
                                };
                                SendEmitWriteResult?.Invoke(writeResult);

                                // HideWindows joins any window thread before Dispose; Dispose then
                                // finds both threads already null.
                                Pfci.HideWindows();
                                Pfci.Dispose();
                                Pfci = null;
                                
                                Norlerex.PFCIWindow.Program.AutoResetEvent.Set();
                                break;
                        }
                        break;

                    #endregion
                    #region Dialog Management

                    // An index offset not listed in a known group matches no case and leaves
                    // AdsError at NoError.
                    case 0x0920: // Dialog Management
                        switch (aIndex)
                        {
                            case 1: // 0x0001 - Zeige Fenster an
                                // A dialog is only opened once the connected flag is set;
                                // otherwise ClientError is returned without trying.
                                if (Pfci.isConnected)
                                {
                                    if (!Pfci.ShowWindow(data))
                                        AdsError = AdsErrorCode.ClientError;//Dialog konnte nicht geöffnet werden. Antwort im Messagebox-Format möglich: msgId
                                }
                                else
                                {
                                    AdsError = AdsErrorCode.ClientError;
                                    FormFunctions.LoggerItemAddEx("PFCi100 showWindow(): Not connected!", LogMessageType.Error);
                                }
                                break;

                            case 2: // 0x0002 - Entferne Fenster
                                if (!Pfci.HideWindows())
                                    AdsError = AdsErrorCode.ClientError;//Dialog konnte nicht geschlossen werden
                                break;
                        }
                        break;

                    #endregion
                    #region PFCi_100 specific commands

                    case 0x0921: // PFCi_100 specific commands
                        switch (aIndex)
                        {
                            case 0: // Preset OFF
                                FormFunctions.LoggerItemAddEx("PFCi100 Off...", LogMessageType.Information);
                                if (!Pfci.Off())
                                {
                                    AdsError = AdsErrorCode.ClientError;
                                    FormFunctions.LoggerItemAddEx("PFCi100 Off: ERROR", LogMessageType.Error);
                                }
                                break;

                            case 1: // Preset ON
                                FormFunctions.LoggerItemAddEx("PFCi100 On...", LogMessageType.Information);
                                // Softstart is set before each switch-on, because SwitchOn reads
                                // it to choose the command.
                                Pfci.Softstart = false;
                                if (!Pfci.SwitchOn())
                                {
                                    AdsError = AdsErrorCode.ClientError;
                                    FormFunctions.LoggerItemAddEx("PFCi100 On: ERROR", LogMessageType.Error);
                                }
                                break;
                            case 2: // Preset ON with soft-start
                                FormFunctions.LoggerItemAddEx("PFCi100 Soft-On...", LogMessageType.Information);
                                Pfci.Softstart = true;
                                if (!Pfci.SwitchOn())
                                {
                                    AdsError = AdsErrorCode.ClientError;
                                    FormFunctions.LoggerItemAddEx("PFCi100 Soft-On: ERROR", LogMessageType.Error);
                                }
                                break;
                        }
                        break;

                    #endregion
                    // Only unknown index groups get DeviceInvalidGroup.
                    default:
                        AdsError = AdsErrorCode.DeviceInvalidGroup;
                        break;
                }
                // Returning from try still runs the finally, so every path emits exactly one
                // result from there.
                return;
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("PFCi100->ThreadFuncAdsWrite Error:" + ex.Message, LogMessageType.Error);
                AdsError = AdsErrorCode.ClientError;
                return;
            }
            finally
            {
                // rAddr must be an AmsAddress, because the cast here runs on every path, including
                // after an error.
                var writeResult = new MessageDataWriteResult
                {
                    netID = ((AmsAddress)rAddr).NetId.ToString(),
                    port = ((AmsAddress)rAddr).Port,
                    invokeId = invokeId,
                    adsError = (uint)AdsError
                };
                SendEmitWriteResult?.Invoke(writeResult);
            }
        }
        /// <summary>
        /// Liest die  untenstehenden Funktionen , Vereinfachung der Adressen (Gruppen, Indizes) zwischen der TwinCAT und der Devicewelt
        /// </summary>
        /// <param name="rAddr"></param>
        /// <param name="invokeId"></param>
        /// <param name="aGroup"></param>
        /// <param name="aIndex"></param>
        /// <param name="cbLength"></param>
        public void ThreadFuncAdsRead(object rAddr, uint invokeId, uint aGroup, uint aIndex, uint cbLength)
        {
            // data is replaced by the bytes of an empty string. Any group or index not handled
            // below therefore returns an empty array whatever cbLength asks for, for example
            // cbLength 16 with group 0x0930.
            byte[] data = new byte[cbLength];
            AdsErrorCode readError = AdsErrorCode.NoError;
            try
            {
                string buff = "";
                var length = (int)cbLength;
                ASCIIEncoding Buff_ASCII = new ASCIIEncoding();
                data = Buff_ASCII.GetBytes(buff);

                // The mask clears bits 12–15 and 20–31, so 0x00103920 masks to 0x0920 and is
                // handled as a version read.
                var groupIntern = aGroup & 0x000F0FFF;
                switch (groupIntern)
                {
                    case 0x0920:
                        if (aIndex == 0x0000)//Read FW version
                        {
                            // On failure the loop breaks with ClientError, and data stays empty.
                            if (!Pfci.PFCiVersion(ref buff))
                            {
                                readError = AdsErrorCode.ClientError;
                                FormFunctions.LoggerItemAddEx("PFCi100 ReadVersion: ERROR", LogMessageType.Error);
                                break;
                            }
                            // The reply is sized to the requested length: a 4-byte version with
                            // cbLength 8 is followed by 4 zero bytes, and with cbLength 2 only the
                            // first 2 bytes are kept.
                            var version = ByteFunctions.toByteArray(buff);
                            data = new byte[length];
                            Array.Copy(version, data, Math.Min(version.Length, length));
                        }
                        break;
                }
                return;
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("PFCi100->ThreadFuncAdsRead Error:" + ex.Message, LogMessageType.Error);
                readError = AdsErrorCode.ClientError;
                return;
            }
            finally
            {
                MessageDataReadResult readResult = new MessageDataReadResult
                {
                    netID = ((AmsAddress)rAddr).NetId.ToString(),
                    port = ((AmsAddress)rAddr).Port,
                    data = data,
                    invokeId = invokeId,
                    adsError = (uint)readError
                };
                SendEmitReadResult?.Invoke(readResult);
            }
        }
        /// <summary>
        /// Nicht benötigt
        /// </summary>
        /// <param name="rAddr"></param>
        /// <param name="invokeId"></param>
        /// <param name="aGroup"></param>
        /// <param name="aIndex"></param>
        /// <param name="cbReadLength"></param>
        /// <param name="cbWriteLength"></param>
        /// <param name="data"></param>
        public void ThreadFuncAdsReadWrite(object rAddr, uint invokeId, uint aGroup, uint aIndex, uint cbReadLength, uint cbWriteLength, byte[] data)
        {
            // Echoes the written data back as the read result without touching the device.
            MessageDataReadWriteResult readWriteResult = new MessageDataReadWriteResult
            {
                data = data,
                invokeId = invokeId,
                netID = ((AmsAddress)rAddr).NetId.ToString(),
                port = ((AmsAddress)rAddr).Port
            };
            SendEmitReadWriteResult?.Invoke(readWriteResult);
        }

        #endregion
        #region Events

        #region Delegates
        /// <summary>
        /// Receives the slot and a rebuilt copy of the create request when the device does not
        /// connect in time.
        /// </summary>
        public delegate void DeviceCreateFailureDelegate(uint slot, MessageBuffer msg);
        public delegate void SendReadResultHandler(MessageDataReadResult res);
        public delegate void SendReadWriteResultHandler(MessageDataReadWriteResult res);
        public delegate void SendWriteResultHandler(MessageDataWriteResult res);

        #endregion

        /// <summary>
        /// Each event is raised with ?.Invoke, so with no subscriber the result is simply not sent.
        /// </summary>
        public event SendReadResultHandler SendEmitReadResult;
        public event SendReadWriteResultHandler SendEmitReadWriteResult;
        public event SendWriteResultHandler SendEmitWriteResult;
        public event DeviceCreateFailureDelegate DeviceCreateFailure;

        #endregion
    }
}
