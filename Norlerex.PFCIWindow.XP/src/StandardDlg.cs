/*
 * Shows a borderless, top-most dialog for setting the frequency, amplitude, ramp, waveform and
 * load regulation of a PFCI device, and puts settings back on the device when it closes. On Load
 * the form takes the trackbar ranges from Pfci.DCollection and reads the current device values
 * through CoPFCI.Cxxxx, keeping them as the values to restore. For a user level above zero, Load
 * also switches the device on with softstart off. Releasing a trackbar sends its value to the
 * device, and BtnSet makes the trackbar positions the new values to restore. Pfci's CloseWindow
 * event leads to Destroy, which moves onto the UI thread, writes the kept values back, switches
 * the device off, requests an EEPROM save and closes the form.
 */
using Norlerex.ADS.PFCI;
using Norlerex.Common;
using Norlerex.ControlAssistants;
using Norlerex.UI.Language;
using NorlerexControls.NewControls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norlerex.ADS.PFCI
{
    internal class StandardDlg : Form
    {
        #region Constructor

        /// <summary>
        /// Subscribes to Pfci.CloseWindow before the controls are built, so the device side can
        /// close the dialog. Size and location are applied after InitializeComponent, so they
        /// replace the designer's 458 x 335 client size.
        /// </summary>
        public StandardDlg(PFCI pFci, int width, int height, int x, int y)
        {
            IsInitializing = true;

            Pfci = pFci;

            Pfci.CloseWindow += _PFCI_CloseWindow;

            Disposed += StandardDlg_Disposed;

            InitializeComponent();

            Size = new Size(width, height);
            Location = new Point(x, y);
        }

        #endregion Constructor

        #region destructor

        /// <summary>
        /// Device wrapper passed in by the caller; all device reads, device writes and the close
        /// signal in this form go through it.
        /// </summary>
        private readonly PFCI Pfci;

        #endregion destructor

        #region Properties

        /// <summary>
        /// Values that WriteCurrentValues sends back when the dialog closes. GetCurrentValues fills
        /// them from the device and BtnSet_MouseDown overwrites them with the trackbar positions. A
        /// null reply keeps the initializer, so frequency 750, ramp 5 and waveform 1 are what get
        /// restored if those reads fail.
        /// </summary>
        private int Amplitude_OriginalValue;

        private int Frequenz_OriginalValue = 750;

        private int Loadregulation_OriginalValue;

        private int Rampe_OriginalValue = 5;

        /// <summary>
        /// Softstart mode read at load and restored last in WriteCurrentValues, because Load turns
        /// softstart off for users above level zero.
        /// </summary>
        private bool Sanftanlauf_OriginalValue;

        private int Wellenform_OriginalValue = 1;

        #endregion Properties

        #region fields

        /// <summary>
        /// Windows Forms timer, so Tick runs on the UI thread and can use Handle directly; Destroy
        /// stops it.
        /// </summary>
        private readonly Timer timer = new Timer();
        /// <summary>
        /// Read from Pfci.Param.UsrLVL on Load; zero makes the checkbox, trackbars and BtnSet
        /// read-only, and skips both switching on and the write-back in Destroy.
        /// </summary>
        private short Userlevel;
        /// <summary>
        /// Keeps the IstChanged handlers from updating labels and load regulation until Load clears
        /// it, which happens just before the ranges and device values are loaded.
        /// </summary>
        private bool IsInitializing = true;

        private System.ComponentModel.IContainer components;
        private NewBasic newBasic1;
        internal NewTrackbarH TrackbarFrequenz;
        internal NewTrackbarH TrackbarWellenform;
        internal NewLabel LabelWaveForm;
        internal NewTrackbarH TrackbarRampe;
        internal NewLabel LabelRampe;
        internal NewTrackbarH TrackbarAmplitude;
        internal NewLabel LabelAmplitude;
        internal NewLabel LabelFrequenz;
        internal NewCheckBox CheckBoxNachregelung;
        private NewButton BtnSet;

        #endregion fields

        #region Init

        private void StandardDlg_Load(object sender, EventArgs e)
        {
            SuspendLayout();
            TopMost = true;
            LanguageSwitcher.Translate(this);
            ShowInTaskbar = false;

            // get userlevel for permissions
            Userlevel = Pfci.Param.UsrLVL;

            // At level zero the controls stay read-only for the dialog's lifetime, because
            // BtnSet_MouseDown unlocks them only for higher levels.
            if (Userlevel == 0)
            {
                CheckBoxNachregelung.ReadOnly = true;
                TrackbarFrequenz.ReadOnly = true;
                TrackbarAmplitude.ReadOnly = true;
                TrackbarRampe.ReadOnly = true;
                TrackbarWellenform.ReadOnly = true;
                BtnSet.ReadOnly = true;
            }

            // Makes the window top-most without activating it, so it does not take focus; the
            // timer repeats this every 200 ms.
            WindowNativeMethods.MakeFormTopMostInactive(Handle, Location, Size);
            IsInitializing = false;

            // Ranges are set before GetCurrentValues assigns the device readings to the trackbars'
            // Ist values.
            getInitVals();

            //read out current data
            GetCurrentValues();

            // turn off softstart and switch on
            if (Userlevel > 0 && !Pfci.PFCIsOn)
            {
                // Only a device that is off is switched on here. Destroy switches it off again,
                // and WriteCurrentValues restores the softstart mode read above.
                Pfci.Softstart = false;
                Pfci.SwitchOn(true);
            }

            timer.Tick += BringToFrontTimerFunction;

            timer.Interval = 200; // 5 times a second

            timer.Start();

            // Set only after the device values have been read and the timer started.
            Pfci.AreShowStandard.Set();

            ResumeLayout();
        }

        private void StandardDlg_Disposed(object sender, EventArgs e)
        {
            if (!this.checkDisposed())
                return;

            Disposed -= StandardDlg_Disposed; // hopefully the garbage collector has no need for this method after Dispose is done
        }
        #endregion Init

        #region Updates

        /// <summary>
        /// Re-asserts the top-most state five times a second so other windows do not stay in front;
        /// it is skipped once the form is disposed.
        /// </summary>
        private void BringToFrontTimerFunction(object sender, EventArgs e)
        {
            if (!IsDisposed)
                WindowNativeMethods.MakeFormTopMostInactive(Handle, Location, Size);
        }

        /// <summary>
        /// Replaces the designer ranges with the frequency, amplitude and ramp limits from
        /// Pfci.DCollection. The waveform range becomes 1 to 4, keeping the minimum of 1 from
        /// InitializeComponent.
        /// </summary>
        private void getInitVals()
        {
            // set trackbar values from com interface
            TrackbarFrequenz.Min = Pfci.DCollection.FMin;
            TrackbarFrequenz.Max = Pfci.DCollection.FMax;

            TrackbarAmplitude.Min = Pfci.DCollection.AMin;
            TrackbarAmplitude.Max = Pfci.DCollection.AMax;

            TrackbarRampe.Min = Pfci.DCollection.RMin;
            TrackbarRampe.Max = Pfci.DCollection.RMax;

            // Set Wellenform Trackbar
            TrackbarWellenform.Max = 4;
        }

        /// <summary>
        /// Reads each setting with its own Cxxxx query and takes element 1 of the reply through
        /// ComPFCi.GetValue. A null reply skips only that setting. An exception is logged and ends
        /// the remaining reads, but values read before it stay in place. When the device is not
        /// connected nothing is read, and the field initializers remain the values to restore.
        /// </summary>
        private void GetCurrentValues()
        {
            if (!Pfci.isConnected)
                return;

            try
            {
                // get current softstart mode into a variable
                Sanftanlauf_OriginalValue = Pfci.Softstart;

                // Read out load regulation watt
                var CurrentValues = Pfci.CoPFCI.Cxxxx((int)Codes.NachregelungAbfrage);

                if (CurrentValues != null)
                {
                    short LoadRegulationwirk = ComPFCi.GetValue(CurrentValues[1]);

                    // Save Original Value for leaving window
                    Loadregulation_OriginalValue = LoadRegulationwirk;

                    // Any nonzero value counts as enabled; the raw value is kept so
                    // WriteCurrentValues can send it back.
                    if (LoadRegulationwirk != 0)
                        CheckBoxNachregelung.Checked = true;
                    else
                        CheckBoxNachregelung.Checked = false;
                }

                // Read out Amplitude
                CurrentValues = Pfci.CoPFCI.Cxxxx((int)Codes.AmplitudeAbfragen);

                if (CurrentValues != null)
                {
                    short Amplitudewirk = ComPFCi.GetValue(CurrentValues[1]);

                    Amplitude_OriginalValue = Amplitudewirk;
                    TrackbarAmplitude.Ist = Amplitudewirk;
                }

                //Read out Frequenz
                CurrentValues = Pfci.CoPFCI.Cxxxx((int)Codes.FrequenzAbfragen);

                if (CurrentValues != null)
                {
                    short Frequenzwirk = ComPFCi.GetValue(CurrentValues[1]);

                    Frequenz_OriginalValue = Frequenzwirk;
                    TrackbarFrequenz.Ist = Frequenzwirk;
                }

                // Read out Ramp
                CurrentValues = Pfci.CoPFCI.Cxxxx((int)Codes.RampeAbfragen);

                if (CurrentValues != null)
                {
                    short Rampewirk = ComPFCi.GetValue(CurrentValues[1]);

                    Rampe_OriginalValue = Rampewirk;
                    TrackbarRampe.Ist = Rampewirk;
                }

                // Read out waveform
                CurrentValues = Pfci.CoPFCI.Cxxxx((int)Codes.WaveformAbfragen);

                if (CurrentValues != null)
                {
                    short Wellenformwirk = ComPFCi.GetValue(CurrentValues[1]);

                    Wellenform_OriginalValue = Wellenformwirk;
                    TrackbarWellenform.Ist = Wellenformwirk;
                }
            }
            catch (Exception Exp)
            {
                FormFunctions.LoggerItemAddEx("PFCI100.StandardDlg.GetCurrentValues->" + Exp.Message, LogMessageType.Error);
            }
        }

        #endregion Updates

        #region Events

        private void TrackBarH1_IstChanged(object sender, int ist)
        {
            if (IsInitializing)
                return;
            LabelFrequenz.DisplayText = LanguageSwitcher.TranslateText("@TEXT_FREQUENCE = ") + ist.ToString();
            Pfci.DCollection.LoadRegulation = false; // Disable load regulation on parameter change
        }

        private void TrackBarH2_IstChanged(object sender, int ist)
        {
            if (IsInitializing)
                return;
            LabelAmplitude.DisplayText = LanguageSwitcher.TranslateText("@TEXT_AMPLITUDE = ") + ist.ToString();
            Pfci.DCollection.LoadRegulation = false; // Disable load regulation on parameter change
        }

        private void TrackBarH3_IstChanged(object sender, int ist)
        {
            if (IsInitializing)
                return;
            LabelRampe.DisplayText = LanguageSwitcher.TranslateText("@TEXT_RAMP = ") + ist.ToString();
            Pfci.DCollection.LoadRegulation = false; // Disable load regulation on parameter change
        }

        private void TrackBarH4_IstChanged(object sender, int ist)
        {
            if (IsInitializing)
                return;
            LabelWaveForm.DisplayText = LanguageSwitcher.TranslateText("@TEXT_WELLENFORM = ") + ist.ToString();
            Pfci.DCollection.LoadRegulation = false; // Disable load regulation on parameter change
        }

        /// <summary>
        /// Passes the checkbox state to Pfci.Loadregulation. It is wired to CheckStateChanged and
        /// also called after each frequency and amplitude write, so the checkbox state is applied
        /// again after those writes.
        /// </summary>
        private void LoadRegulation_CheckChanged(bool state)
        {
            Pfci.Loadregulation = state;
            
        }

        /// <summary>
        /// Sends the frequency only when the mouse is released; changes while dragging update the
        /// label alone.
        /// </summary>
        private void TrackBarH1_MouseUp(object sender, MouseEventArgs e)
        {
            var FrequencyValue = TrackbarFrequenz.Ist;

            Pfci.CoPFCI.Fxxxx(FrequencyValue);
            LoadRegulation_CheckChanged(CheckBoxNachregelung.Checked);
        }

        private void TrackBarH2_MouseUp(object sender, MouseEventArgs e)
        {
            var AmplitudeValue = TrackbarAmplitude.Ist;

            Pfci.CoPFCI.Axxxx(AmplitudeValue);
            LoadRegulation_CheckChanged(CheckBoxNachregelung.Checked);
        }

        /// <summary>
        /// Ramp is written without applying load regulation again, unlike frequency and amplitude.
        /// </summary>
        private void TrackBarH3_MouseUp(object sender, MouseEventArgs e)
        {
            var RampValue = TrackbarRampe.Ist;

            Pfci.CoPFCI.Rxxxx(RampValue);
        }

        /// <summary>
        /// Waveform is chosen by command code, FirstWaveForm plus the position, so position 3 sends
        /// FirstWaveForm + 3. The trackbar then shows the value from the reply, and a null reply
        /// leaves it unchanged.
        /// </summary>
        private void TrackBarH4_MouseUp(object sender, MouseEventArgs e)
        {
            var Waveformvalue = TrackbarWellenform.Ist;

            var CurrentValues = Pfci.CoPFCI.Cxxxx((int)Codes.FirstWaveForm + Waveformvalue);

            if (CurrentValues != null)
            {
                TrackbarWellenform.Ist = ComPFCi.GetValue(CurrentValues[1]);
            }
        }

        #endregion Events

        #region Destructor

        /// <summary>
        /// Unsubscribing first keeps a later CloseWindow from running Destroy again.
        /// </summary>
        private void _PFCI_CloseWindow(object sender, EventArgs e)
        {
            
            Pfci.CloseWindow -= _PFCI_CloseWindow;

            Destroy();
        }

        /// <summary>
        /// When called off the UI thread, Destroy runs itself again on the UI thread through a
        /// blocking Invoke, then returns.
        /// </summary>
        private void Destroy()
        {
            // if we are calling from a thread
            if (InvokeRequired)
            {
                Invoke((MethodInvoker) Destroy);
                return;
            }

            if (this.checkDisposed())
                return;
            // CoPFCI can be null here. The unsubscribe and the write-back are skipped in that case.
            if (Pfci.CoPFCI != null)
                Pfci.CoPFCI.ConnectedEvent -= GetCurrentValues;
            // Write back original values on high userlevel
            if (Userlevel > 0 && Pfci.CoPFCI != null)
            {
                // The kept values are written before the device is switched off and before the
                // WerteInEEPROM request. The save counts as good only when the reply exists and
                // ByteFunctions.IsEqualTo reports its first two elements equal.
                WriteCurrentValues();
                Pfci.Off(true);

                var status = Pfci.CoPFCI.Cxxxx((int)Codes.WerteInEEPROM);

                var isOK = status != null && ByteFunctions.IsEqualTo(status[0], status[1]);

                if (!isOK)
                    FormFunctions.LoggerItemAddEx("PFCi100 - Failed to save Settings.", LogMessageType.Error);
            }

            // The timer is stopped before Close so no further ticks touch the window.
            if (timer != null && timer.Enabled)
                timer.Enabled = false;
            Close();
        }

        /// <summary>
        /// A failed write is logged and the remaining writes still run, so one failed setting does
        /// not stop the others. Load regulation is sent only when the kept value is above zero, so
        /// a zero value is not written back. Softstart is restored last.
        /// </summary>
        private void WriteCurrentValues()
        {
            //set orginal frequency value
            if (!Pfci.CoPFCI.Fxxxx(Frequenz_OriginalValue))
                FormFunctions.LoggerItemAddEx("PFCi100 - Failed to save Settings (Frequenz).", LogMessageType.Error);

            // set orginal amplitude value
            if (!Pfci.CoPFCI.Axxxx(Amplitude_OriginalValue))
                FormFunctions.LoggerItemAddEx("PFCi100 - Failed to save Settings (Amplitude).", LogMessageType.Error);

            //set orginal ramp
            if (!Pfci.CoPFCI.Rxxxx(Rampe_OriginalValue))
                FormFunctions.LoggerItemAddEx("PFCi100 - Failed to save Settings (Ramp).", LogMessageType.Error);

            // set original waveform
            var result = Pfci.CoPFCI.Cxxxx((int)Codes.FirstWaveForm + Wellenform_OriginalValue);

            if (result == null)
                FormFunctions.LoggerItemAddEx("PFCi100 - Failed to save Settings (Waveform).", LogMessageType.Error);

            // restore load regulation
            if (Loadregulation_OriginalValue > 0 && !Pfci.CoPFCI.Gxxxx(Loadregulation_OriginalValue))
                FormFunctions.LoggerItemAddEx("PFCi100 - Failed to save Settings(LoadRegulation).", LogMessageType.Error);

            // restore softstart value
            Pfci.Softstart = Sanftanlauf_OriginalValue;
        }

        /// <summary>
        /// Makes the current trackbar positions the values Destroy restores. The controls are
        /// locked while ActivateLoadRegulation is called twice: the first call's result becomes the
        /// kept load-regulation value, and the second is passed false. At level zero the method
        /// returns before unlocking, so the controls stay read-only.
        /// </summary>
        private void BtnSet_MouseDown(object sender, EventArgs e)
        {
            BtnSet.Enabled = false;

            TrackbarAmplitude.ReadOnly = true;
            TrackbarFrequenz.ReadOnly = true;
            TrackbarRampe.ReadOnly = true;
            TrackbarWellenform.ReadOnly = true;

            Loadregulation_OriginalValue = Pfci.ActivateLoadRegulation(Pfci.Loadregulation);
            Pfci.ActivateLoadRegulation(false);

            Frequenz_OriginalValue = TrackbarFrequenz.Ist;
            Amplitude_OriginalValue = TrackbarAmplitude.Ist;
            Rampe_OriginalValue = TrackbarRampe.Ist;
            Wellenform_OriginalValue = TrackbarWellenform.Ist;

            if (Userlevel <= 0)
                return;

            BtnSet.Enabled = true;
            TrackbarAmplitude.ReadOnly = false;
            TrackbarFrequenz.ReadOnly = false;
            TrackbarRampe.ReadOnly = false;
            TrackbarWellenform.ReadOnly = false;
        }


        private void StandardDlg_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        /// <summary>
        /// When components exists, the Disposed handler is removed before base.Dispose raises
        /// Disposed, so StandardDlg_Disposed does not run in that case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
                Disposed -= StandardDlg_Disposed;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer

        /// <summary>
        /// The frame newBasic1 is added last, which puts it at the back of the z-order behind the
        /// other controls. Ranges and Ist values here are only starting points: Load replaces the
        /// ranges, and successful device readings replace Ist.
        /// </summary>
        private void InitializeComponent()
        {
            TrackbarWellenform = new NewTrackbarH();
            LabelWaveForm = new NewLabel();
            TrackbarRampe = new NewTrackbarH();
            LabelRampe = new NewLabel();
            TrackbarAmplitude = new NewTrackbarH();
            LabelAmplitude = new NewLabel();
            TrackbarFrequenz = new NewTrackbarH();
            LabelFrequenz = new NewLabel();
            CheckBoxNachregelung = new NewCheckBox();
            newBasic1 = new NewBasic();
            BtnSet = new NewButton();
            SuspendLayout();
            // 
            // TrackbarWellenform
            // 
            TrackbarWellenform.BColor = Color.Black;
            TrackbarWellenform.BorderWidth = 2;
            TrackbarWellenform.CornerRadius = 20;
            TrackbarWellenform.DebufFillTopLayer1 = false;
            TrackbarWellenform.DrawBackground = false;
            TrackbarWellenform.DrawMe = true;
            TrackbarWellenform.FColor = Color.FromArgb(0, 153, 51);
            TrackbarWellenform.Ist = 1;
            TrackbarWellenform.Location = new Point(5, 249);
            TrackbarWellenform.Max = 8;
            TrackbarWellenform.Min = 1;
            TrackbarWellenform.MyParent = this;
            TrackbarWellenform.Name = "TrackbarWellenform";
            TrackbarWellenform.ReadOnly = false;
            TrackbarWellenform.Size = new Size(448, 40);
            TrackbarWellenform.TabIndex = 29;
            TrackbarWellenform.TrackBarColor = Color.FromArgb(0, 153, 51);
            TrackbarWellenform.TrackbarRadius = 18;
            TrackbarWellenform.TrackKnobBorderColor = Color.Black;
            TrackbarWellenform.TrackKnobBorderRadius = 2;
            TrackbarWellenform.TrackKnobColor = Color.Gainsboro;
            TrackbarWellenform.IstChanged += TrackBarH4_IstChanged;
            TrackbarWellenform.MouseUp += TrackBarH4_MouseUp;
            // 
            // LabelWaveForm
            // 
            LabelWaveForm.BColor = Color.White;
            LabelWaveForm.BorderWidth = 2;
            LabelWaveForm.CornerRadius = 10;
            LabelWaveForm.DebufFillTopLayer1 = false;
            LabelWaveForm.DisplayText = "@TEXT_WELLENFORM = 0000";
            LabelWaveForm.DrawBackground = true;
            LabelWaveForm.DrawMe = true;
            LabelWaveForm.FColor = Color.White;
            LabelWaveForm.InputField = false;
            LabelWaveForm.Location = new Point(13, 227);
            LabelWaveForm.MyParent = this;
            LabelWaveForm.TextAlign = StringAlignment.Center;
            LabelWaveForm.Name = "LabelWaveForm";
            LabelWaveForm.ReadOnly = false;
            LabelWaveForm.Size = new Size(374, 20);
            LabelWaveForm.TabIndex = 28;
            // 
            // TrackbarRampe
            // 
            TrackbarRampe.BColor = Color.Black;
            TrackbarRampe.BorderWidth = 2;
            TrackbarRampe.CornerRadius = 20;
            TrackbarRampe.DebufFillTopLayer1 = false;
            TrackbarRampe.DrawBackground = false;
            TrackbarRampe.DrawMe = true;
            TrackbarRampe.FColor = Color.FromArgb(0, 153, 51);
            TrackbarRampe.Ist = 100;
            TrackbarRampe.Location = new Point(5, 183);
            TrackbarRampe.Max = 100;
            TrackbarRampe.Min = 0;
            TrackbarRampe.MyParent = this;
            TrackbarRampe.Name = "TrackbarRampe";
            TrackbarRampe.ReadOnly = false;
            TrackbarRampe.Size = new Size(448, 40);
            TrackbarRampe.TabIndex = 27;
            TrackbarRampe.TrackBarColor = Color.FromArgb(0, 153, 51);
            TrackbarRampe.TrackbarRadius = 18;
            TrackbarRampe.TrackKnobBorderColor = Color.Black;
            TrackbarRampe.TrackKnobBorderRadius = 2;
            TrackbarRampe.TrackKnobColor = Color.Gainsboro;
            TrackbarRampe.IstChanged += TrackBarH3_IstChanged;
            TrackbarRampe.MouseUp += TrackBarH3_MouseUp;
            // 
            // LabelRampe
            // 
            LabelRampe.BColor = Color.White;
            LabelRampe.BorderWidth = 0;
            LabelRampe.CornerRadius = 10;
            LabelRampe.DebufFillTopLayer1 = false;
            LabelRampe.DisplayText = "@TEXT_RAMP = 0000";
            LabelRampe.DrawBackground = true;
            LabelRampe.DrawMe = true;
            LabelRampe.FColor = Color.White;
            LabelRampe.InputField = false;
            LabelRampe.Location = new Point(13, 161);
            LabelRampe.MyParent = this;
            LabelRampe.TextAlign = StringAlignment.Center;
            LabelRampe.Name = "LabelRampe";
            LabelRampe.ReadOnly = false;
            LabelRampe.Size = new Size(374, 20);
            LabelRampe.TabIndex = 26;
            // 
            // TrackbarAmplitude
            // 
            TrackbarAmplitude.BColor = Color.Black;
            TrackbarAmplitude.BorderWidth = 2;
            TrackbarAmplitude.CornerRadius = 20;
            TrackbarAmplitude.DebufFillTopLayer1 = false;
            TrackbarAmplitude.DrawBackground = false;
            TrackbarAmplitude.DrawMe = true;
            TrackbarAmplitude.FColor = Color.FromArgb(0, 153, 51);
            TrackbarAmplitude.Ist = 50;
            TrackbarAmplitude.Location = new Point(5, 116);
            TrackbarAmplitude.Max = 100;
            TrackbarAmplitude.Min = 0;
            TrackbarAmplitude.MyParent = this;
            TrackbarAmplitude.Name = "TrackbarAmplitude";
            TrackbarAmplitude.ReadOnly = false;
            TrackbarAmplitude.Size = new Size(448, 40);
            TrackbarAmplitude.TabIndex = 25;
            TrackbarAmplitude.TrackBarColor = Color.FromArgb(0, 153, 51);
            TrackbarAmplitude.TrackbarRadius = 18;
            TrackbarAmplitude.TrackKnobBorderColor = Color.Black;
            TrackbarAmplitude.TrackKnobBorderRadius = 2;
            TrackbarAmplitude.TrackKnobColor = Color.Gainsboro;
            TrackbarAmplitude.IstChanged += TrackBarH2_IstChanged;
            TrackbarAmplitude.MouseUp += TrackBarH2_MouseUp;
            // 
            // LabelAmplitude
            // 
            LabelAmplitude.BColor = Color.White;
            LabelAmplitude.BorderWidth = 0;
            LabelAmplitude.CornerRadius = 10;
            LabelAmplitude.DebufFillTopLayer1 = false;
            LabelAmplitude.DisplayText = "@TEXT_AMPLITUDE = 0000";
            LabelAmplitude.DrawBackground = true;
            LabelAmplitude.DrawMe = true;
            LabelAmplitude.FColor = Color.White;
            LabelAmplitude.InputField = false;
            LabelAmplitude.Location = new Point(13, 94);
            LabelAmplitude.MyParent = this;
            LabelAmplitude.TextAlign = StringAlignment.Center;
            LabelAmplitude.Name = "LabelAmplitude";
            LabelAmplitude.ReadOnly = false;
            LabelAmplitude.Size = new Size(374, 20);
            LabelAmplitude.TabIndex = 24;
            // 
            // TrackbarFrequenz
            // 
            TrackbarFrequenz.BColor = Color.Black;
            TrackbarFrequenz.BorderWidth = 2;
            TrackbarFrequenz.CornerRadius = 20;
            TrackbarFrequenz.DebufFillTopLayer1 = false;
            TrackbarFrequenz.DrawBackground = false;
            TrackbarFrequenz.DrawMe = true;
            TrackbarFrequenz.FColor = Color.FromArgb(0, 153, 51);
            TrackbarFrequenz.Ist = 1000;
            TrackbarFrequenz.Location = new Point(5, 50);
            TrackbarFrequenz.Max = 1300;
            TrackbarFrequenz.Min = 900;
            TrackbarFrequenz.MyParent = this;
            TrackbarFrequenz.Name = "TrackbarFrequenz";
            TrackbarFrequenz.ReadOnly = false;
            TrackbarFrequenz.Size = new Size(448, 40);
            TrackbarFrequenz.TabIndex = 22;
            TrackbarFrequenz.TrackBarColor = Color.FromArgb(0, 153, 51);
            TrackbarFrequenz.TrackbarRadius = 18;
            TrackbarFrequenz.TrackKnobBorderColor = Color.Black;
            TrackbarFrequenz.TrackKnobBorderRadius = 2;
            TrackbarFrequenz.TrackKnobColor = Color.Gainsboro;
            TrackbarFrequenz.IstChanged += TrackBarH1_IstChanged;
            TrackbarFrequenz.MouseUp += TrackBarH1_MouseUp;
            // 
            // LabelFrequenz
            // 
            LabelFrequenz.BColor = Color.White;
            LabelFrequenz.BorderWidth = 0;
            LabelFrequenz.CornerRadius = 10;
            LabelFrequenz.DebufFillTopLayer1 = false;
            LabelFrequenz.DisplayText = "@TEXT_FREQUENCE = 0000";
            LabelFrequenz.DrawBackground = true;
            LabelFrequenz.DrawMe = true;
            LabelFrequenz.FColor = Color.White;
            LabelFrequenz.InputField = false;
            LabelFrequenz.Location = new Point(13, 29);
            LabelFrequenz.MyParent = this;
            LabelFrequenz.TextAlign = StringAlignment.Center;
            LabelFrequenz.Name = "LabelFrequenz";
            LabelFrequenz.ReadOnly = false;
            LabelFrequenz.Size = new Size(374, 20);
            LabelFrequenz.TabIndex = 23;
            // 
            // CheckBoxNachregelung
            // 
            CheckBoxNachregelung.BColor = Color.White;
            CheckBoxNachregelung.BorderWidth = 0;
            CheckBoxNachregelung.Checked = false;
            CheckBoxNachregelung.CornerRadius = 0;
            CheckBoxNachregelung.DebufFillTopLayer1 = false;
            CheckBoxNachregelung.DisplayText = "@TEXT_NACHREGELUNG";
            CheckBoxNachregelung.DrawBackground = false;
            CheckBoxNachregelung.DrawMe = true;
            CheckBoxNachregelung.FColor = Color.ForestGreen;
            CheckBoxNachregelung.Location = new Point(12, 9);
            CheckBoxNachregelung.MyParent = this;
            CheckBoxNachregelung.Name = "CheckBoxNachregelung";
            CheckBoxNachregelung.ReadOnly = false;
            CheckBoxNachregelung.Size = new Size(187, 17);
            CheckBoxNachregelung.TabIndex = 31;
            CheckBoxNachregelung.CheckStateChanged += LoadRegulation_CheckChanged;
            // 
            // newBasic1
            // 
            newBasic1.BackColor = SystemColors.ActiveCaptionText;
            newBasic1.BColor = Color.Black;
            newBasic1.BorderWidth = 2;
            newBasic1.CornerRadius = 20;
            newBasic1.DebufFillTopLayer1 = false;
            newBasic1.DrawBackground = false;
            newBasic1.DrawMe = true;
            newBasic1.FColor = Color.White;
            newBasic1.Location = new Point(1, 1);
            newBasic1.MyParent = this;
            newBasic1.Name = "newBasic1";
            newBasic1.ReadOnly = false;
            newBasic1.Size = new Size(456, 333);
            newBasic1.TabIndex = 32;
            // 
            // BtnSet
            // 
            BtnSet.BColor = Color.Black;
            BtnSet.BorderWidth = 2;
            BtnSet.ClickedColor = Color.DarkGray;
            BtnSet.CornerRadius = 15;
            BtnSet.DebufFillTopLayer1 = false;
            BtnSet.DisplayText = "@TEXT_SAVE";
            BtnSet.DrawBackground = true;
            BtnSet.DrawMe = true;
            BtnSet.FColor = Color.FromArgb(0, 153, 51);
            BtnSet.ForeColor = Color.White;
            BtnSet.Location = new Point(181, 295);
            BtnSet.MyParent = this;
            BtnSet.Name = "BtnSet";
            BtnSet.ReadOnly = false;
            BtnSet.Size = new Size(102, 30);
            BtnSet.TabIndex = 33;
            BtnSet.UnclickedColor = Color.FromArgb(0, 153, 51);
            BtnSet.MouseDown += BtnSet_MouseDown;
            // 
            // StandardDlg
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ClientSize = new Size(458, 335);
            ControlBox = false;
            Controls.Add(BtnSet);
            Controls.Add(TrackbarWellenform);
            Controls.Add(LabelWaveForm);
            Controls.Add(TrackbarRampe);
            Controls.Add(LabelRampe);
            Controls.Add(TrackbarAmplitude);
            Controls.Add(LabelAmplitude);
            Controls.Add(TrackbarFrequenz);
            Controls.Add(LabelFrequenz);
            Controls.Add(CheckBoxNachregelung);
            Controls.Add(newBasic1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "StandardDlg";
            Text = "Standard";
            FormClosing += StandardDlg_FormClosing;
            Load += StandardDlg_Load;
            ResumeLayout(false);
        }

        #endregion Designer
    }
}
