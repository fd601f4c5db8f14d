/*
 * Manages one PFCi100 device. init decodes the creation data into address settings and opens a
 * ComPFCi connection. When that connection reports itself connected, the device's min/max limits
 * are read into DCollection before ConectedEvent is signalled. After that, callers switch the
 * device on or off, toggle load regulation, read its version and save new limits, each as a
 * request/answer exchange through CoPFCI. ShowWindow parses the window parameters and runs a
 * standard or extended dialog on its own thread, blocking until that dialog signals. HideWindows
 * closes and joins the dialog thread, and SwitchOn/Off refuse while most dialog levels are open
 * unless forced.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Norlerex.Common;
using Norlerex.DCON.Server;
using Norlerex.UI.Language;

namespace Norlerex.ADS.PFCI
{
    /// <summary>
    ///     Pfci verwalten und steuern
    ///     IDisposable
    /// </summary>
    internal sealed class PFCI : IDisposable
    {
        /// <summary>
        /// ShowWindowHelper waits on this without a timeout after starting the extended dialog
        /// thread; within this code that thread sets it only when the dialog throws.
        /// </summary>
        public AutoResetEvent AreShowExtended = new AutoResetEvent(false);

        /// <summary>
        /// Same role as AreShowExtended, but for the standard dialog thread.
        /// </summary>
        public AutoResetEvent AreShowStandard = new AutoResetEvent(false);
        // Connection Report
        internal AutoResetEvent ConectedEvent = new AutoResetEvent(false);
        /// <summary>
        /// User level of the dialog opened last, and 0 after HideWindows. SwitchOn/Off let levels 0
        /// and 6 through even while a window thread exists.
        /// </summary>
        private volatile short CurrentDialogLevel;
        /// <summary>
        /// Filled with the address in init and with the limits in GetMinMaxValues;
        /// ExtendedFenster_SetValues sends its limits to the device.
        /// </summary>
        internal DataCollection DCollection = new DataCollection();

        /// <summary>
        ///     Data = IP
        /// </summary>
        internal byte[] Data;
        private bool IsDisposed;
        /// <summary>
        /// Created in init, so every device command here needs init to have run first; it stays
        /// null until then and is set back to null on Dispose.
        /// </summary>
        internal ComPFCi CoPFCI;
        internal ConfSZGI Conf;

        /// <summary>
        /// Set by CoSZGI_connected; GetMinMaxValues polls it, and PFCi100 checks it before opening
        /// a dialog.
        /// </summary>
        public volatile bool isConnected;
        private volatile bool loadregulation = false;
        /// <summary>
        /// Reflects the last switch result this class saw, not a value read back from the device.
        /// </summary>
        private volatile bool pfciIsOn;
        /// <summary>
        /// Receives the address and port in init and the language and window layout values parsed
        /// in ShowWindow.
        /// </summary>
        internal Parameter Param;
        private volatile bool softstart = false;
        /// <summary>
        /// Set by a window thread whose dialog threw, and cleared just before each thread starts,
        /// so the waiting caller can tell a failure signal from a success signal.
        /// </summary>
        private volatile bool dialogFailed;
        /// <summary>
        /// Non-null while an extended dialog thread is tracked; HideWindows joins it and clears it.
        /// </summary>
        private Thread ThreadExtendedWnd;
        private Thread ThreadStandardWnd;
        /// <summary>
        /// Chooses which switch-on command SwitchOn sends.
        /// </summary>
        public bool Softstart
        {
            get => softstart;
            set => softstart = value;
        }
        public bool Loadregulation
        {
            get => loadregulation;
            set => loadregulation = value;
        }
        public bool PFCIsOn
        {
            get => pfciIsOn;
            private set => pfciIsOn = value;
        }
        /// <summary>
        /// HideWindows raises this before joining the window threads. Each Join only returns once
        /// Application.Run on that thread has returned, that is, once its form has closed.
        /// </summary>
        public event EventHandler CloseWindow;

        /// <summary>
        /// Only stores the raw creation data; decoding it is left to init.
        /// </summary>
        public PFCI(byte[] data)
        {
            Data = data;
        }
        /// <summary>
        /// Pfci initialisieren und verwalten
        /// </summary>
        public void init()
        {
            // Runs on its own thread, started by PFCi100. Any failure is only logged, so the
            // waiting caller sees it as ConectedEvent never being set.
            try
            {
                CreateSpecialDeviceDataStruct dd;
                dd = Data.ToStructureVerifyPackMode<CreateSpecialDeviceDataStruct>("init");
                // The same address is used for the connection and for the configuration address;
                // Com_PORT replaces the default of 10001.
                DCollection.Com_IP = dd.IP;
                DCollection.Config_IPAdresse = dd.IP;
                DCollection.Com_PORT = dd.Port;
                Param.IP = ByteFunctions.toByteArray(dd.IP);
                // Convert.ToInt16 throws OverflowException for a port above 32767 (for example
                // 40000). That lands in the catch before any connection is attempted.
                Param.Port = Convert.ToInt16(dd.Port);
                CoPFCI = new ComPFCi();
                // Subscribed before Connect, so a connected notification raised during Connect
                // still reaches CoSZGI_connected.
                CoPFCI.ConnectedEvent += CoSZGI_connected;
                Conf = new ConfSZGI(this);
                CoPFCI.Connect(DCollection.Com_IP, DCollection.Com_PORT);
                return;
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("PFCi100@" + DCollection.Com_IP +
                                              " Init(byte[] Data)->Error: " + ex.Message, LogMessageType.Error);
            }
        }       
        /// <summary>
        /// Polls isConnected every 100 ms. count passes 50 on the 51st sleep, so the method gives
        /// up after about 5.1 s. When it is called from CoSZGI_connected, the flag is already true
        /// and the loop is skipped.
        /// </summary>
        public void GetMinMaxValues()
        {
            int count = 0;

            while (!isConnected)
            {
                Thread.Sleep(100);
                count++;
                if (count > 50)
                {
                    FormFunctions.LoggerItemAddEx("ComPFCi100.GetMinMaxValues - No connection device in 5000ms.", LogMessageType.Error);
                    return;
                }
            }
            FormFunctions.LoggerItemAddEx("PFCi100@" + DCollection.Com_IP + " Getting initial Settings..", LogMessageType.Information);
            try
            {
                byte[][] Res = null;
                // Each query's answer value is decoded from Res[1]. A null answer keeps the
                // current value, so the DataCollection defaults (for example FMin 750) survive. An
                // exception stops the remaining queries, and their fields keep their previous
                // values.
                Res = CoPFCI.Cxxxx((int)Codes.AmplMinAbfragen);
                if (Res != null)
                    DCollection.AMin = ComPFCi.GetValue(Res[1]);
                Res = CoPFCI.Cxxxx((int)Codes.AmplMaxAbfragen);
                if (Res != null)
                    DCollection.AMax = ComPFCi.GetValue(Res[1]);
                Res = CoPFCI.Cxxxx((int)Codes.FreqMinAbfragen);
                if (Res != null)
                    DCollection.FMin = ComPFCi.GetValue(Res[1]);
                Res = CoPFCI.Cxxxx((int)Codes.FreqMaxAbfragen);
                if (Res != null)
                    DCollection.FMax = ComPFCi.GetValue(Res[1]);
                Res = CoPFCI.Cxxxx((int)Codes.RampeMinAbfragen);
                if (Res != null)
                    DCollection.RMin = ComPFCi.GetValue(Res[1]);
                Res = CoPFCI.Cxxxx((int)Codes.RampeMaxAbfragen);
                if (Res != null)
                    DCollection.RMax = ComPFCi.GetValue(Res[1]);
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("PFCI100.StandardDlg.GetMinMaxValues->" + ex.Message, LogMessageType.Error);
            }
        }
        /// <summary>
        /// The order matters. The flag is set first so GetMinMaxValues does not wait. The limits
        /// are loaded before ConectedEvent is set, so PFCi100, waiting on that event, only proceeds
        /// once the limit queries are done.
        /// </summary>
        private void CoSZGI_connected()
        {
            isConnected = true;
            // anfangsparameter auslesen
            GetMinMaxValues();
            ConectedEvent.Set();
            return;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Windows are hidden, which joins their threads, before the connection is disposed.
        /// IsDisposed is only set on the disposing path, so a second Dispose does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (IsDisposed) return;

            if (disposing)
            {
                destroy();
                if (CoPFCI != null)
                {
                    CoPFCI.Dispose();
                    CoPFCI = null;
                }

                IsDisposed = true;
            }
        }

        /// <summary>
        ///     Aufräumarbeiten - Speicher abgeben
        /// </summary>
        private void destroy()
        {
            // Exceptions are swallowed so that Dispose still goes on to release the connection.
            try
            {
                HideWindows();
                return;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Pfci einschalten
        /// </summary>
        /// <returns></returns>
        public bool SwitchOn()
        {
            return SwitchOn(false);
        }
        /// <summary>
        /// Pfci einschalten 
        /// </summary>
        /// <param name="force"> kann auch bei geöffnetem Dialogfenster gestartet werden </param>
        /// <returns></returns>
        public bool SwitchOn(bool force)
        {
           // Refuses only when a dialog level other than 0 or 6 is recorded, a window thread
           // exists and force is false. For example, level 3 with the standard thread running
           // returns false, while level 6 goes ahead.
           if (CurrentDialogLevel != 0 && CurrentDialogLevel != 6)
            {//PFCI hat ein Displayfenster geöffnet
                if (ThreadStandardWnd != null || ThreadExtendedWnd != null)
                {
                    if (!force)
                    {
                        return false;
                    }
                }
            }
                 byte[][] Res;
            // Softstart picks the soft-start command instead of the plain one.
            Res = CoPFCI.Cxxxx(Softstart ? (int)Codes.FördertopfSEin : (int)Codes.FördertopfEin);
            if (Res != null)
            {
                // Success is decided by comparing the two reply buffers with
                // ByteFunctions.IsEqualTo. PFCIsOn takes the result, so a failed switch-on marks
                // the device off even if it was on before.
                var erg = ByteFunctions.IsEqualTo(Res[0], Res[1]);
                FreeBuffMemory(ref Res);
                PFCIsOn = erg;
                return erg;
            }
            // With no answer, PFCIsOn is left unchanged.
            FormFunctions.LoggerItemAddEx("PFCi100.On: No Answer from device!", LogMessageType.Error);
            return false;
        }
        /// <summary>
        /// Pfci ausschalten
        /// </summary>
        /// <returns></returns>
        public bool Off()
        {
            return Off(false);
        }
        /// <summary>
        /// Pfci ausschalten
        /// </summary>
        /// <param name="force">kann auch bei Dialog offen ausgelöst werden.</param>
        /// <returns></returns>
        public bool Off(bool force)
        {
            // Same dialog guard as SwitchOn(bool).
            if (CurrentDialogLevel != 0 && CurrentDialogLevel != 6)
            {//PFCI hat ein Displayfenster geöffnet
                if (ThreadStandardWnd != null || ThreadExtendedWnd != null)
                {
                    if (!force)
                    {
                        return false;
                    }
                }
            }

            bool erg;
            byte[][] Res = CoPFCI.Cxxxx((int)Codes.FördertopfAus);
            if (Res != null)
            {
                erg = ByteFunctions.IsEqualTo(Res[0], Res[1]);
                FreeBuffMemory(ref Res);

                // Only a confirmed switch-off clears the flag; a mismatched reply leaves it as it
                // was.
                if (erg)
                    PFCIsOn = false;

                return erg;
            }
            FormFunctions.LoggerItemAddEx("PFCi100.Off: No Answer from device!", LogMessageType.Error);
            return false;
        }

        /// <summary>
        /// Clears both entries and, through ref, the caller's variable too. The array must have at
        /// least two entries.
        /// </summary>
        private static void FreeBuffMemory(ref byte[][] buff)
        {
            buff[0] = null;
            buff[1] = null;
            buff = null;
        }
        /// <summary>
        /// Schaltet die Lastregelung ein bzw. aus
        /// </summary>
        /// <param name="activate"> Aktiviere Lastregelung </param>
        /// <returns> 0 = ok; != 0 Fehler bzw kann net </returns>
        public short ActivateLoadRegulation(bool activate)
        {
            // Stays 0 when the device gives no answer. Only a reply replaces it with the value
            // decoded from buff[1], and only a reply updates DCollection.LoadRegulation.
            short result = 0;
            byte[][] buff;

            if (activate)
            {
                // Switches on first if needed. The result of SwitchOn is ignored, and it may
                // refuse while a dialog is open.
                if (!PFCIsOn)//PFCi ist nicht aktiv - wird eingeschaltet
                    SwitchOn();

                buff = CoPFCI.Cxxxx((int)Codes.Nachregelung);
                if (buff == null)
                {
                    FormFunctions.LoggerItemAddEx("PFCi100.Loadregulation: ON Error. No Answer!, Maybe it is already on.", LogMessageType.Warning);
                }
                else
                {
                    result = ComPFCi.GetValue(buff[1]);
                    FreeBuffMemory(ref buff);
                    DCollection.LoadRegulation = true;
                }
            }
            else
            {
                buff = CoPFCI.Cxxxx((int)Codes.NachregelungAus);
                if (buff == null)
                {
                    FormFunctions.LoggerItemAddEx("PFCi100.Loadregulation: OFF Error. No Answer!, Maybe it is already off.", LogMessageType.Warning);
                }
                else
                {
                    result = ComPFCi.GetValue(buff[1]);
                    FreeBuffMemory(ref buff);
                    DCollection.LoadRegulation = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Gibt die aktuellen Pfci Version zurück
        /// </summary>
        /// <param name="result"> => PFCi Version </param>
        /// <returns> Erfolg und Misserfolg </returns>
        public bool PFCiVersion(ref string result)
        {
            bool erg;
            byte[][] Res;

            // Returns false on no answer or an empty second buffer. Otherwise the decoded text
            // loses its final character, so a 5-character reply yields its first 4. An empty
            // decoded reply makes Substring throw.
            Res = CoPFCI.Cxxxx((int)Codes.VersionAbfragen);
            if (Res == null)
            {
                return false;
            }

            if (Res[1] != null)
            {
                erg = true;
                result = ByteFunctions.BarraytoS(Res[1]);
                result = result.Substring(0, result.Length - 1);
            }
            else
            {
                erg = false;
            }
            FreeBuffMemory(ref Res);
            return erg;
        }

        /// <summary>
        /// Setzt die vorgegebenen Extended Werte beim Pfci
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="EArg"></param>
        public void ExtendedFenster_SetValues(Object sender, EventArgs EArg)
        {
            // Sends the six limits from DCollection in the order FMin, FMax, AMin, AMax, RMin,
            // RMax, each with its own command character. The return codes are kept in result.
            var result = new int[6];
            result[0] = CoPFCI.SendInt('i', DCollection.FMin);
            result[1] = CoPFCI.SendInt('J', DCollection.FMax);
            result[2] = CoPFCI.SendInt('k', DCollection.AMin);
            result[3] = CoPFCI.SendInt('L', DCollection.AMax);
            result[4] = CoPFCI.SendInt('m', DCollection.RMin);
            result[5] = CoPFCI.SendInt('N', DCollection.RMax);

            //Sanftstarts fixen
            BorderCompareAmplitude();
            // As with the amplitude check just before it, the current frequency and ramp are read
            // back and pulled into the new limits before saving.
            BorderCompareFrequenz();
            BorderCompareRampe();

            // The device is switched off for the EEPROM write and switched back on only if it was
            // on. Off() without force refuses while a dialog of level 7–10 has its thread tracked.
            // That refusal is logged and the save then goes ahead.
            var wasOn = false;
            if (PFCIsOn)
            {
                wasOn = true;
                if (!Off()) FormFunctions.LoggerItemAddEx("PFCi100 Off: ERROR", LogMessageType.Error);
            }

            byte[][] buff = CoPFCI.Cxxxx((int)Codes.WerteInEEPROM);
            bool erg;
            // The save counts as done only when a reply exists and its two buffers compare equal.
            erg = buff != null && ByteFunctions.IsEqualTo(buff[0], buff[1]);
            if (!erg)
                FormFunctions.LoggerItemAddEx("PFCi100 - Failed to save extended Settings.", LogMessageType.Error);
            if (!wasOn) return;
            if (!SwitchOn()) FormFunctions.LoggerItemAddEx("PFCi100 OnAfterSaveExtended : ERROR", LogMessageType.Error);
        }
        /// <summary>
        /// Prüft die aktuelle/zugestellte Amplitude im Pfci im Hinblick auf den Mindestwert und den Maximalwert.
        /// </summary>
        private void BorderCompareAmplitude()
        {
            // value stays 0 when there is no answer, so a missing reply is treated as a reading of
            // 0. With AMin at its default of 0, nothing is sent. A reading of 1200 with AMax 1000
            // sends Axxxx(1000).
            var value = 0;
            byte[][] buff = CoPFCI.Cxxxx((int)Codes.AmplitudeAbfragen);
            if (buff != null) value = ComPFCi.GetValue(buff[1]);
            if (value > DCollection.AMax)//zu hoch
            {
                CoPFCI.Axxxx(DCollection.AMax);
            }
            else if (value < DCollection.AMin)
            {
                CoPFCI.Axxxx(DCollection.AMin);
            }
        }
        /// <summary>
        /// Prüft die aktuelle/zugestellte Frequenz im Pfci im Hinblick auf den Mindestwert und den Maximalwert.
        /// </summary>
        private void BorderCompareFrequenz()
        {
            // With no answer, value 0 is below the default FMin of 750, so Fxxxx(750) is sent.
            var value = 0;
            byte[][] buff = CoPFCI.Cxxxx((int)Codes.FrequenzAbfragen);
            if (buff != null) value = ComPFCi.GetValue(buff[1]);
            if (value > DCollection.FMax)
            {
                //Wert zu Hoch
                CoPFCI.Fxxxx(DCollection.FMax);
            }
            else if (value < DCollection.FMin)
            {
                CoPFCI.Fxxxx(DCollection.FMin);
            }
        }
        /// <summary>
        /// Prüft die aktuelle/zugestellte Rampe im Pfci im Hinblick auf den Mindestwert und den Maximalwert.
        /// </summary>
        private void BorderCompareRampe()
        {
            // Same clamp for the ramp; with no answer, 0 is below the default RMin of 5, so
            // Rxxxx(5) is sent.
            var value = 0;
            byte[][] buff = CoPFCI.Cxxxx((int)Codes.RampeAbfragen);
            if (buff != null) value = ComPFCi.GetValue(buff[1]);
            if (value > DCollection.RMax)
            {
                //Wert zu Hoch
                CoPFCI.Rxxxx(DCollection.RMax);
            }
            else if (value < DCollection.RMin)
            {
                CoPFCI.Rxxxx(DCollection.RMin);
            }
        }

        /// <summary>
        /// Startet das PFCiWindow - den Dialog
        /// </summary>
        /// <param name="data">Parameter (Language, UserLevel ,x, y, Width, Height)</param>
        /// <returns>Sieg oder Niederlage</returns>
        public bool ShowWindow(byte[] data)
        {
            try
            {
                // Each MidByte call moves nextIndex past what it read. The layout is: language
                // code at bytes 0–1, one byte skipped at 2, then five shorts for user level, x, y,
                // width and height at bytes 3–12.
                var nextIndex = 0;
                byte[] languageCode = ByteFunctions.MidByte(data, nextIndex, 2, ref nextIndex);
                Param.Language = ByteFunctions.BarraytoS(languageCode);
                nextIndex++;
                Param.UsrLVL = ByteFunctions.MidByte<short>(data, nextIndex, ref nextIndex);
                Param.x = ByteFunctions.MidByte<short>(data, nextIndex, ref nextIndex);
                Param.y = ByteFunctions.MidByte<short>(data, nextIndex, ref nextIndex);
                Param.Width = ByteFunctions.MidByte<short>(data, nextIndex, ref nextIndex);
                Param.Height = ByteFunctions.MidByte<short>(data, nextIndex, ref nextIndex);
                // The language file is set up only the first time. Within this method, SetLanguage
                // runs only on that first setup, so a later language code is parsed but not
                // applied here.
                if (string.IsNullOrEmpty(LanguageSettings.LanguageFile))
                {
                    LanguageSettings.LanguageFile = "Language.csv";
                    LanguageSettings.Separator = ',';
                    LanguageSettings.LoadFromDisk = true;                    
                    LanguageSwitcher.SetLanguage(Param.Language);
                    return ShowWindowHelper();
                }
                return ShowWindowHelper();
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("PFCi100.showWindow-> Error:" + ex.Message, LogMessageType.Error);
            }
            return false;
        }
        /// <summary>
        /// Startet das PFCiWindow - den Dialog - aktiviert auch den Windowsthread
        /// </summary>
        /// <returns></returns>
        private bool ShowWindowHelper()
        {
            // Any existing dialog is closed and its thread joined first, so at most one window
            // thread is tracked. Levels 0–5 open the standard dialog, 6–10 the extended one; any
            // other level is logged and returns false.
            HideWindows();
            if (Param.UsrLVL >= 0 && Param.UsrLVL < 6)//StandardDlg zum öffnene
            {
                CurrentDialogLevel = Param.UsrLVL;
                // Application.Run gives the dialog its own message loop on this thread. The loop
                // ends when the form closes.
                ThreadStandardWnd = new Thread(() =>
                {
                    try
                    {
                        Application.Run(new StandardDlg(this, Param.Width, Param.Height, Param.x, Param.y));
                    }
                    catch (Exception ex)
                    {
                        FormFunctions.LoggerItemAddEx("PFCi100.StandardDlg-> Error:" + ex.Message, LogMessageType.Error);
                        dialogFailed = true;
                        AreShowStandard.Set();
                    }
                });
                // Reset before Start so a leftover signal cannot end the wait early. dialogFailed
                // is cleared before the thread can set it.
                AreShowStandard.Reset();
                dialogFailed = false;
                ThreadStandardWnd.Start();
                // WaitOne without a timeout only returns true, so the result reduces to
                // !dialogFailed.
                return AreShowStandard.WaitOne() && !dialogFailed;
            }
            else if (Param.UsrLVL >= 6 && Param.UsrLVL < 11)//ExtendedDlg zum öffnen
            {
                CurrentDialogLevel = Param.UsrLVL;
                ThreadExtendedWnd = new Thread(() =>
                {
                    try
                    {
                        Application.Run(new ExtendedDlg(this, Param.Height, Param.Width, Param.x, Param.y));
                    }
                    catch (Exception ex)
                    {
                        FormFunctions.LoggerItemAddEx("PFCi100.ExtendedDlg-> Error:" + ex.Message, LogMessageType.Error);
                        dialogFailed = true;
                        AreShowExtended.Set();
                    }
                });

                AreShowExtended.Reset();
                dialogFailed = false;
                ThreadExtendedWnd.Start();
                return AreShowExtended.WaitOne() && !dialogFailed;
            }
            else
            {
                // CurrentDialogLevel stays 0 here, because HideWindows ran first.
                FormFunctions.LoggerItemAddEx("[PFCi.ShowWindow] Invalid User Level. [0-10]", LogMessageType.Error);
            }
            return false;
        }
        /// <summary>
        /// Versteckt das Extended- oder Standardfenster
        /// </summary>
        /// <returns></returns>
        public bool HideWindows()
        {
            // Returns false if raising CloseWindow or joining throws. In that case
            // Program.AutoResetEvent is signalled and CurrentDialogLevel is not reset.
            bool erg = true;
            try
            {
                CloseWindow?.Invoke(this, EventArgs.Empty);
                if (ThreadStandardWnd != null)
                {
                    ThreadStandardWnd.Join();
                    ThreadStandardWnd = null;
                }
                if (ThreadExtendedWnd != null)
                {
                    ThreadExtendedWnd.Join();
                    ThreadExtendedWnd = null;
                }
                CurrentDialogLevel = 0;
            }
            catch (Exception)
            {
                Norlerex.PFCIWindow.Program.AutoResetEvent.Set();
                erg = false;
            }
            return erg;
        }
    }
}
