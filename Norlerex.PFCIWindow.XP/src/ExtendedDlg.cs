/*
 * Shows a borderless pop-up for one unit, placed at a position and size given by the owner and
 * re-raised every 200 ms without taking focus. It works on values held by the shared _PFCI object.
 * On load it copies network settings and frequency, amplitude and ramp limits from
 * _PFCI.DCollection into its controls. Each limit box has a ValueChanged handler that clamps the
 * number and keeps it in an int field. The config Set button writes those fields back and raises
 * SetValues, and the setup Set button writes the config address and code, then runs
 * _PFCI.Conf.DoWork through _sequenz. Destroy (reached from the owner's CloseWindow) and the
 * Disposed handler do the same cleanup: stop the timer, detach DoWork and clear SetValues.
 */
using Norlerex.Common;
using Norlerex.ControlAssistants;
using Norlerex.IPCLib;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norlerex.ADS.PFCI
{
    /// <summary>
    /// Borderless topmost pop-up that edits one unit's network settings and its frequency,
    /// amplitude and ramp limits. It writes the results into _PFCI.DCollection.
    /// </summary>
    internal class ExtendedDlg : Form
    {
        #region variables

        /// <summary>
        /// Signature of SetValues, which tells the owner that the frequency, amplitude and ramp
        /// limits in DCollection have been updated.
        /// </summary>
        public delegate void Event(object sender, EventArgs EArg);
        /// <summary>
        /// Parameterless signature used by _sequenz, the step run when the setup Set button is
        /// pressed.
        /// </summary>
        private delegate void Sequenz();

        /// <summary>
        /// A WinForms timer ticks on the UI thread, so its handler can use the window handle
        /// directly. It is started in Load and stopped in Destroy or the Disposed handler.
        /// </summary>
        private Timer timer = new Timer();
        /// <summary>
        /// Shared owner object: source and target of every value shown here. It also supplies
        /// Param, Conf, CloseWindow and AreShowExtended.
        /// </summary>
        private PFCI _PFCI;


        /// <summary>
        /// Screen position passed to the constructor, reused on each timer tick to pin the form in
        /// place.
        /// </summary>
        private int x;
        private int y;
        /// <summary>
        /// The six *_OriginalValue fields hold the number the config Set button sends. Load fills
        /// them, and the matching ValueChanged handler replaces each one after clamping.
        /// </summary>
        private int FrequenzMax_OriginalValue;
        private int FrequenzMin_OriginalValue;
        private int AmplitudeMax_OriginalValue;
        private int AmplitudeMin_OriginalValue;
        private int RampeMax_OriginalValue;
        private int RampeMin_OriginalValue;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private NorlerexControls.NewControls.NewLabel newLabel1;
        private NorlerexControls.NewControls.NewButton BtnSetSetup;
        private NorlerexControls.NewControls.NewBasic Group1;
        private NorlerexControls.NewControls.NewBasic Group2;
        private NorlerexControls.NewControls.NewLabel newLabel3;
        private NorlerexControls.NewControls.NewLabel newLabel2;
        private NorlerexControls.NewControls.NewLabel newLabel4;
        private NorlerexControls.NewControls.NewButton BtnSetConfig;
        private NorlerexControls.NewControls.NewLabel newLabel6;
        private NorlerexControls.NewControls.NewLabel newLabel5;
        /// <summary>
        /// The six limit inputs. Their handlers keep designer names: FrequenzMin uses newLabel7,
        /// FrequenzMax newLabel12, AmplitudeMin newLabel8, AmplitudeMax newLabel11, RampeMin
        /// newLabel9 and RampeMax newLabel10.
        /// </summary>
        private NorlerexControls.NewControls.NewLabel RampeMax;
        private NorlerexControls.NewControls.NewLabel AmplitudeMax;
        private NorlerexControls.NewControls.NewLabel FrequenzMax;
        private NorlerexControls.NewControls.NewLabel RampeMin;
        private NorlerexControls.NewControls.NewLabel AmplitudeMin;
        private NorlerexControls.NewControls.NewLabel FrequenzMin;
        private NorlerexControls.NewControls.NewLabel LabelPassword;

        private NorlerexControls.NewControls.NewLabel newLabel17;
        private NorlerexControls.NewControls.NewLabel newLabel16;
        private NorlerexControls.NewControls.NewLabel newLabel15;
        private NorlerexControls.NewControls.NewLabel newLabel14;
        private NorlerexControls.NewControls.NewLabel newLabel13;

        /// <summary>
        /// Address boxes filled through SetIP in Load. Of these, only CONF_IPTextBox is read back,
        /// by the setup Set button.
        /// </summary>
        private NorlerexControls.NewControls.NewMaskedTextBox COMSubnet_TextBox;
        private NorlerexControls.NewControls.NewMaskedTextBox DNSTextBox;
        private NorlerexControls.NewControls.NewMaskedTextBox COMIP_TextBox;
        private NorlerexControls.NewControls.NewMaskedTextBox CONF_IPTextBox;

        #endregion variables

        #region constructor

        /// <summary>
        /// Subscribed to the owner's ExtendedFenster_SetValues in the constructor and raised by the
        /// config Set button.
        /// </summary>
        public event Event SetValues;
        /// <summary>
        /// Starts null and gets _PFCI.Conf.DoWork in the constructor, so it holds that one handler
        /// until cleanup removes it.
        /// </summary>
        private event Sequenz _sequenz = null;

        /// <summary>
        /// Note the parameter order: Height comes before Width, but Size is built as (Width,
        /// Height). Because Size is set after InitializeComponent, it replaces the designer's
        /// ClientSize.
        /// </summary>
        public ExtendedDlg(PFCI pfci, short Height, short Width, short X, short Y)
        {
            _PFCI = pfci;
            // The owner may close this dialog through CloseWindow. The handler unsubscribes itself
            // before Destroy, so it runs at most once per dialog.
            _PFCI.CloseWindow += _PFCI_CloseWindow;
            // The controls exist only after this call, so the ReadOnly settings below must follow
            // it.
            InitializeComponent();
            this.TopMost = true;

            // A user level of 6 means nobody is logged in, so every input and both Set buttons
            // become read-only and the dialog only displays values.
            if (pfci.Param.UsrLVL == 6) //wenn nicht eingeloggt nur zum lesen...
            {
                BtnSetSetup.ReadOnly = true;
                BtnSetConfig.ReadOnly = true;
                RampeMax.ReadOnly = true;
                AmplitudeMax.ReadOnly = true;
                FrequenzMax.ReadOnly = true;
                RampeMin.ReadOnly = true;
                AmplitudeMin.ReadOnly = true;
                FrequenzMin.ReadOnly = true;
                LabelPassword.ReadOnly = true;

                COMSubnet_TextBox.ReadOnly = true;
                DNSTextBox.ReadOnly = true;
                COMIP_TextBox.ReadOnly = true;
                CONF_IPTextBox.ReadOnly = true;
            }

            // This link lets the owner react when the config Set button writes new limits into
            // DCollection.
            SetValues += this._PFCI.ExtendedFenster_SetValues;
            this.ShowInTaskbar = false;
            this.x = X;
            this.y = Y;
            Size = new System.Drawing.Size(Width, Height);
            Location = new System.Drawing.Point(X, Y);
            // This gives the setup Set button its work. Cleanup removes it again.
            _sequenz += _PFCI.Conf.DoWork;
            // This covers disposal that does not go through Destroy.
            Disposed += ExtendedDlg_Disposed;
        }

        /// <summary>
        /// Destroy marshals itself to the UI thread, so this handler works from whichever thread
        /// raises CloseWindow.
        /// </summary>
        private void _PFCI_CloseWindow(object sender, EventArgs e)
        {
            _PFCI.CloseWindow -= _PFCI_CloseWindow;
            Destroy();
        }

        #endregion constructor

        #region callbacks

        /// <summary>
        /// Called when the form is loaded.
        /// Translates the texts and fills the fields with the current values.
        /// </summary>
        private void ExtendedDlg_Load(object sender, EventArgs e)
        {
            // This is paired with the ResumeLayout at the end of the handler, so the many text
            // changes are laid out once.
            SuspendLayout();
            Norlerex.UI.Language.LanguageSwitcher.Translate(this);

            //Max und Min Werte ermitteln//

            _PFCI.GetMinMaxValues();

            // Each box is filled from one DCollection field. COMSubnet_TextBox shows
            // Config_Gateway, matching its Gateway caption.
            CONF_IPTextBox.SetIP(_PFCI.DCollection.Config_IPAdresse);
            LabelPassword.DisplayText = _PFCI.DCollection.Config_Password;
            COMIP_TextBox.SetIP(_PFCI.DCollection.Com_IP);
            COMSubnet_TextBox.SetIP(_PFCI.DCollection.Config_Gateway);
            DNSTextBox.SetIP(_PFCI.DCollection.Config_DNSAdresse);

            FrequenzMax.DisplayText = _PFCI.DCollection.FMax.ToString();
            FrequenzMin.DisplayText = _PFCI.DCollection.FMin.ToString();
            AmplitudeMax.DisplayText = _PFCI.DCollection.AMax.ToString();
            AmplitudeMin.DisplayText = _PFCI.DCollection.AMin.ToString();
            RampeMax.DisplayText = _PFCI.DCollection.RMax.ToString();
            RampeMin.DisplayText = _PFCI.DCollection.RMin.ToString();

            // These fields hold the values that the Set button sends. They start from the unit's
            // current limits, so pressing Set without editing sends the same values back.
            FrequenzMax_OriginalValue = _PFCI.DCollection.FMax;
            FrequenzMin_OriginalValue = _PFCI.DCollection.FMin;
            AmplitudeMax_OriginalValue = _PFCI.DCollection.AMax;
            AmplitudeMin_OriginalValue = _PFCI.DCollection.AMin;
            RampeMax_OriginalValue = _PFCI.DCollection.RMax;
            RampeMin_OriginalValue = _PFCI.DCollection.RMin;

            // The form is placed at the position given to the constructor and raised topmost
            // without taking focus. The timer below repeats this every 200 ms so the panel stays
            // above other windows.
            WindowNativeMethods.MakeFormTopMostInactive(this.Handle, new System.Drawing.Point(x, y), Size);
            // The tick handler is attached here, not in the constructor, because it needs a window
            // handle, which exists only once the form is loading.
            timer.Tick += new EventHandler(BringtoFrontTimerFunction);
            timer.Interval = 200;
            timer.Start();

            // The owner is signalled only after the fields are filled and the timer runs, so it
            // sees a dialog that is fully shown.
            _PFCI.AreShowExtended.Set();
            // Layout resumes only after AreShowExtended is set, so the owner is signalled before
            // the final layout pass.
            ResumeLayout();
        }

        /// <summary>
        /// cleanup when the form gets disposed
        /// </summary>
        private void ExtendedDlg_Disposed(object sender, EventArgs e)
        {
            // If the dialog is already disposed, cleanup is skipped to avoid unsubscribing twice.
            if (this.checkDisposed())
            {
                return;
            }
            // When Destroy has run, it has already detached this handler. So this path is reached
            // only when the form is disposed some other way. The timer is disabled here but not
            // disposed.
            if (timer != null && timer.Enabled)
            {
                timer.Enabled = false;
            }
            // Removing the only subscriber leaves _sequenz null again.
            _sequenz -= _PFCI.Conf.DoWork;
            // Every subscriber to SetValues is cleared, not just the owner's handler, so the owner
            // keeps no reference to this form.
            EventHanderRemover.ClearEventInvocations(this, "SetValues");
        }

        #endregion callbacks

        #region methodes

        /// <summary>
        /// Keeps the dialog on top without activating it.
        /// </summary>
        private void BringtoFrontTimerFunction(object sender, EventArgs e)
        {
            // A tick already queued when the form is disposed must not read Handle, because
            // reading it on a disposed form throws ObjectDisposedException.
            if (this.IsDisposed)
            {
                return;
            }
            // The same call as in Load, using the stored x and y and the form's current Size.
            WindowNativeMethods.MakeFormTopMostInactive(this.Handle, new System.Drawing.Point(x, y), Size);
        }

		/// <summary>
		/// testet ob der letzte Charakter ein Buchstabe ist
		/// </summary>
		/// <returns>True wenn Zahl false wenn Buchstabe</returns>
		private bool CheckLastCharNumber(string text)
        {
            // The string is converted to bytes and only the last byte is checked. An empty string
            // has no last byte and makes the index throw.
            byte[] ByteArray = ByteFunctions.StoBarray(text);
            char c = Convert.ToChar(ByteArray[ByteArray.Length - 1]);
            // For example, "12a" ends in the byte for 'a' and gives false, while "A1" ends in '1'
            // and gives true.
            return char.IsNumber(c);
        }

        /// <summary>
        /// Handles FrequenzMin. The range test reads the box text, not Val, so text that is not a
        /// number makes Convert.ToInt32 throw FormatException before any clamping.
        /// </summary>
        private void newLabel7_ValueChanged(string Val)
        {
            if (Convert.ToInt32(FrequenzMin.DisplayText) < 750)
            {
                Val = "750";
                FrequenzMin.DisplayText = Val;
            }
            else if (Convert.ToInt32(FrequenzMin.DisplayText) > 2500)
            {
                Val = "2500";
                FrequenzMin.DisplayText = Val;
            }
            // Frequency limits are clamped to 750..2500. For example, 700 becomes 750 and 3000
            // becomes 2500. In range, the handler's own argument is stored, not the box text, so
            // the two are assumed to agree.
            FrequenzMin_OriginalValue = Convert.ToInt32(Val);
        }

        /// <summary>
        /// Handles FrequenzMax with the same 750..2500 range as the minimum. The two boxes are
        /// clamped separately.
        /// </summary>
        private void newLabel12_ValueChanged(string Val)
        {
            if (Convert.ToInt32(FrequenzMax.DisplayText) < 750)
            {
                Val = "750";
                FrequenzMax.DisplayText = Val;
            }
            else if (Convert.ToInt32(FrequenzMax.DisplayText) > 2500)
            {
                Val = "2500";
                FrequenzMax.DisplayText = Val;
            }
            FrequenzMax_OriginalValue = Convert.ToInt32(Val);
        }

        /// <summary>
        /// Handles AmplitudeMin, range 0..1000. For example, -5 becomes 0, 1200 becomes 1000, and
        /// 400 is kept.
        /// </summary>
        private void newLabel8_ValueChanged(string Val)
        {
            if (Convert.ToInt32(AmplitudeMin.DisplayText) < 0)
            {
                Val = "0";
                AmplitudeMin.DisplayText = Val;
            }
            else if (Convert.ToInt32(AmplitudeMin.DisplayText) > 1000)
            {
                Val = "1000";
                AmplitudeMin.DisplayText = Val;
            }
            AmplitudeMin_OriginalValue = Convert.ToInt32(Val);
        }

        /// <summary>
        /// Handles AmplitudeMax with the same 0..1000 range as AmplitudeMin.
        /// </summary>
        private void newLabel11_ValueChanged(string Val)
        {
            if (Convert.ToInt32(AmplitudeMax.DisplayText) < 0)
            {
                Val = "0";
                AmplitudeMax.DisplayText = Val;
            }
            else if (Convert.ToInt32(AmplitudeMax.DisplayText) > 1000)
            {
                Val = "1000";
                AmplitudeMax.DisplayText = Val;
            }
            AmplitudeMax_OriginalValue = Convert.ToInt32(Val);
        }

        /// <summary>
        /// Handles RampeMin, range 5..1000. For example, 3 becomes 5 and 1500 becomes 1000.
        /// </summary>
        private void newLabel9_ValueChanged(string Val)
        {
            if (Convert.ToInt32(RampeMin.DisplayText) < 5)
            {
                Val = "5";
                RampeMin.DisplayText = Val;
            }
            else if (Convert.ToInt32(RampeMin.DisplayText) > 1000)
            {
                Val = "1000";
                RampeMin.DisplayText = Val;
            }
            // Only the stored field is sent by the Set button, so a value typed here reaches the
            // unit only after this handler has run.
            RampeMin_OriginalValue = Convert.ToInt32(Val);
        }

        /// <summary>
        /// Handles RampeMax with the same 5..1000 range as RampeMin.
        /// </summary>
        private void newLabel10_ValueChanged(string Val)
        {
            if (Convert.ToInt32(RampeMax.DisplayText) < 5)
            {
                Val = "5";
                RampeMax.DisplayText = Val;
            }
            else if (Convert.ToInt32(RampeMax.DisplayText) > 1000)
            {
                Val = "1000";
                RampeMax.DisplayText = Val;
            }
            RampeMax_OriginalValue = Convert.ToInt32(Val);
        }

        /// <summary>
        ///     Callback für den Button Set Setup
        /// </summary>
        private void BtnSetSetup_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the config address and the access code are written before the sequence runs;
            // setPW hands the code to the configuration packet as well. The com address, gateway
            // and DNS boxes are shown but are not written back here.
            _PFCI.DCollection.Config_IPAdresse = CONF_IPTextBox.DisplayText;
            // The dialog passes itself as the first argument, next to the code typed into
            // LabelPassword.
            _PFCI.Conf.setPW(this, LabelPassword.DisplayText);

            // _sequenz holds _PFCI.Conf.DoWork from the constructor onward. Destroy and the
            // Disposed handler unsubscribe it, and invoking an empty event throws.
            _sequenz.Invoke();
        }

        /// <summary>
        /// Callback for the Set Button
        /// </summary>
        private void ButtonSetConfig_MouseDown(object sender, MouseEventArgs e)
        {
            // The fields are written from the clamped values kept by the ValueChanged handlers,
            // not read back from the boxes. Until a box is edited, its field still holds the value
            // loaded when the dialog opened.
            _PFCI.DCollection.FMax = FrequenzMax_OriginalValue;
            _PFCI.DCollection.FMin = FrequenzMin_OriginalValue;
            _PFCI.DCollection.AMax = AmplitudeMax_OriginalValue;
            _PFCI.DCollection.AMin = AmplitudeMin_OriginalValue;
            _PFCI.DCollection.RMax = RampeMax_OriginalValue;
            _PFCI.DCollection.RMin = RampeMin_OriginalValue;

            // The owner's handler is raised only when someone is subscribed. After cleanup this
            // call does nothing.
            if (SetValues != null) SetValues(this, new EventArgs());
        }

        /// <summary>
        /// Closes the dialog; may be called from any thread.
        /// </summary>
        public void Destroy()
        {
            // WinForms controls must be touched on their own UI thread, so a call from another
            // thread is marshalled there and blocks until it finishes.
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until Destroy has finished on the UI thread.
                // The return keeps the body from running a second time on the calling thread.
                Invoke(new MethodInvoker(Destroy));
                return;
            }
            // Once the form is disposed, this guard makes a later call do nothing, so CloseWindow
            // and a direct call cannot clean up twice.
            if (!this.checkDisposed())
            {
                // The timer is stopped and disposed before Close, so no tick reaches the form
                // while it closes.
                timer.Stop();
                timer.Dispose();
                _sequenz -= _PFCI.Conf.DoWork;
                EventHanderRemover.ClearEventInvocations(this, "SetValues");
                // The Disposed handler is detached because the same cleanup has just been done
                // here. Closing the form then disposes it.
                Disposed -= ExtendedDlg_Disposed;
                this.Close();
            }
        }

        #endregion methodes

        #region Designer generated code

        /// <summary>
        /// Disposes the designer container, then lets the Form base dispose the child controls and
        /// the window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    FormFunctions.LoggerItemAddEx("PFCi100: Disposing Extended Dialog");
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows-Form-Designer

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.newLabel1 = new NorlerexControls.NewControls.NewLabel();
            this.FrequenzMin = new NorlerexControls.NewControls.NewLabel();
            this.newLabel2 = new NorlerexControls.NewControls.NewLabel();
            this.AmplitudeMin = new NorlerexControls.NewControls.NewLabel();
            this.BtnSetConfig = new NorlerexControls.NewControls.NewButton();
            this.newLabel3 = new NorlerexControls.NewControls.NewLabel();
            this.newLabel4 = new NorlerexControls.NewControls.NewLabel();
            this.RampeMin = new NorlerexControls.NewControls.NewLabel();
            this.FrequenzMax = new NorlerexControls.NewControls.NewLabel();
            this.RampeMax = new NorlerexControls.NewControls.NewLabel();
            this.newLabel5 = new NorlerexControls.NewControls.NewLabel();
            this.newLabel6 = new NorlerexControls.NewControls.NewLabel();
            this.AmplitudeMax = new NorlerexControls.NewControls.NewLabel();
            this.Group2 = new NorlerexControls.NewControls.NewBasic();
            this.Group1 = new NorlerexControls.NewControls.NewBasic();
            this.newLabel13 = new NorlerexControls.NewControls.NewLabel();
            this.COMIP_TextBox = new NorlerexControls.NewControls.NewMaskedTextBox();
            this.newLabel14 = new NorlerexControls.NewControls.NewLabel();
            this.newLabel15 = new NorlerexControls.NewControls.NewLabel();
            this.COMSubnet_TextBox = new NorlerexControls.NewControls.NewMaskedTextBox();
            this.CONF_IPTextBox = new NorlerexControls.NewControls.NewMaskedTextBox();
            this.DNSTextBox = new NorlerexControls.NewControls.NewMaskedTextBox();
            this.newLabel17 = new NorlerexControls.NewControls.NewLabel();
            this.BtnSetSetup = new NorlerexControls.NewControls.NewButton();
            this.LabelPassword = new NorlerexControls.NewControls.NewLabel();
            this.newLabel16 = new NorlerexControls.NewControls.NewLabel();
            this.SuspendLayout();
            // 
            // newLabel1
            // 
            this.newLabel1.BackColor = System.Drawing.Color.White;
            this.newLabel1.BColor = System.Drawing.Color.Transparent;
            this.newLabel1.BorderWidth = 2;
            this.newLabel1.CornerRadius = 12;
            this.newLabel1.DebufFillTopLayer1 = false;
            this.newLabel1.DisplayText = "@TEXT_FREQUENCE Min";
            this.newLabel1.DrawBackground = true;
            this.newLabel1.DrawMe = true;
            this.newLabel1.FColor = System.Drawing.Color.Transparent;
            this.newLabel1.InputField = false;
            this.newLabel1.Location = new System.Drawing.Point(14, 161);
            this.newLabel1.MyParent = this;
            this.newLabel1.Name = "newLabel1";
            this.newLabel1.ReadOnly = false;
            this.newLabel1.Size = new System.Drawing.Size(155, 24);
            this.newLabel1.TabIndex = 149;
            // 
            // FrequenzMin
            // 
            this.FrequenzMin.BColor = System.Drawing.Color.Black;
            this.FrequenzMin.BorderWidth = 2;
            this.FrequenzMin.CornerRadius = 12;
            this.FrequenzMin.DebufFillTopLayer1 = false;
            this.FrequenzMin.DisplayText = "0";
            this.FrequenzMin.DrawBackground = true;
            this.FrequenzMin.DrawMe = true;
            this.FrequenzMin.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.FrequenzMin.ForeColor = System.Drawing.Color.White;
            this.FrequenzMin.InputField = true;
            this.FrequenzMin.Location = new System.Drawing.Point(14, 184);
            this.FrequenzMin.MyParent = this;
            this.FrequenzMin.TextAlign = System.Drawing.StringAlignment.Center;
            this.FrequenzMin.Name = "FrequenzMin";
            this.FrequenzMin.ReadOnly = false;
            this.FrequenzMin.Size = new System.Drawing.Size(100, 25);
            this.FrequenzMin.TabIndex = 7;
            this.FrequenzMin.ValueChanged += new NorlerexControls.NewControls.NewLabel.valueChanged(this.newLabel7_ValueChanged);
            // 
            // newLabel2
            // 
            this.newLabel2.BackColor = System.Drawing.Color.White;
            this.newLabel2.BColor = System.Drawing.Color.Transparent;
            this.newLabel2.BorderWidth = 2;
            this.newLabel2.CornerRadius = 12;
            this.newLabel2.DebufFillTopLayer1 = false;
            this.newLabel2.DisplayText = "@TEXT_AMPLITUDE Min";
            this.newLabel2.DrawBackground = true;
            this.newLabel2.DrawMe = true;
            this.newLabel2.FColor = System.Drawing.Color.Transparent;
            this.newLabel2.InputField = false;
            this.newLabel2.Location = new System.Drawing.Point(14, 211);
            this.newLabel2.MyParent = this;
            this.newLabel2.Name = "newLabel2";
            this.newLabel2.ReadOnly = false;
            this.newLabel2.Size = new System.Drawing.Size(155, 24);
            this.newLabel2.TabIndex = 153;
            // 
            // AmplitudeMin
            // 
            this.AmplitudeMin.BColor = System.Drawing.Color.Black;
            this.AmplitudeMin.BorderWidth = 2;
            this.AmplitudeMin.CornerRadius = 12;
            this.AmplitudeMin.DebufFillTopLayer1 = false;
            this.AmplitudeMin.DisplayText = "0";
            this.AmplitudeMin.DrawBackground = true;
            this.AmplitudeMin.DrawMe = true;
            this.AmplitudeMin.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.AmplitudeMin.ForeColor = System.Drawing.Color.White;
            this.AmplitudeMin.InputField = true;
            this.AmplitudeMin.Location = new System.Drawing.Point(15, 235);
            this.AmplitudeMin.MyParent = this;
            this.AmplitudeMin.TextAlign = System.Drawing.StringAlignment.Center;
            this.AmplitudeMin.Name = "AmplitudeMin";
            this.AmplitudeMin.ReadOnly = false;
            this.AmplitudeMin.Size = new System.Drawing.Size(99, 25);
            this.AmplitudeMin.TabIndex = 9;
            this.AmplitudeMin.ValueChanged += new NorlerexControls.NewControls.NewLabel.valueChanged(this.newLabel8_ValueChanged);
            // 
            // BtnSetConfig
            // 
            this.BtnSetConfig.BColor = System.Drawing.Color.Black;
            this.BtnSetConfig.BorderWidth = 2;
            this.BtnSetConfig.ClickedColor = System.Drawing.Color.DarkGray;
            this.BtnSetConfig.CornerRadius = 15;
            this.BtnSetConfig.DebufFillTopLayer1 = false;
            this.BtnSetConfig.DisplayText = "@TEXT_SET";
            this.BtnSetConfig.DrawBackground = true;
            this.BtnSetConfig.DrawMe = true;
            this.BtnSetConfig.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.BtnSetConfig.ForeColor = System.Drawing.Color.White;
            this.BtnSetConfig.Location = new System.Drawing.Point(336, 295);
            this.BtnSetConfig.MyParent = this;
            this.BtnSetConfig.Name = "BtnSetConfig";
            this.BtnSetConfig.ReadOnly = false;
            this.BtnSetConfig.Size = new System.Drawing.Size(102, 30);
            this.BtnSetConfig.TabIndex = 13;
            this.BtnSetConfig.UnclickedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.BtnSetConfig.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButtonSetConfig_MouseDown);
            // 
            // newLabel3
            // 
            this.newLabel3.BackColor = System.Drawing.Color.White;
            this.newLabel3.BColor = System.Drawing.Color.Transparent;
            this.newLabel3.BorderWidth = 2;
            this.newLabel3.CornerRadius = 12;
            this.newLabel3.DebufFillTopLayer1 = false;
            this.newLabel3.DisplayText = "@TEXT_RAMP Min";
            this.newLabel3.DrawBackground = true;
            this.newLabel3.DrawMe = true;
            this.newLabel3.FColor = System.Drawing.Color.Transparent;
            this.newLabel3.InputField = false;
            this.newLabel3.Location = new System.Drawing.Point(14, 262);
            this.newLabel3.MyParent = this;
            this.newLabel3.Name = "newLabel3";
            this.newLabel3.ReadOnly = false;
            this.newLabel3.Size = new System.Drawing.Size(155, 24);
            this.newLabel3.TabIndex = 154;
            // 
            // newLabel4
            // 
            this.newLabel4.BackColor = System.Drawing.Color.White;
            this.newLabel4.BColor = System.Drawing.Color.Transparent;
            this.newLabel4.BorderWidth = 0;
            this.newLabel4.CornerRadius = 12;
            this.newLabel4.DebufFillTopLayer1 = false;
            this.newLabel4.DisplayText = "@TEXT_FREQUENCE Max";
            this.newLabel4.DrawBackground = true;
            this.newLabel4.DrawMe = true;
            this.newLabel4.FColor = System.Drawing.Color.Transparent;
            this.newLabel4.InputField = false;
            this.newLabel4.Location = new System.Drawing.Point(193, 161);
            this.newLabel4.MyParent = this;
            this.newLabel4.Name = "newLabel4";
            this.newLabel4.ReadOnly = false;
            this.newLabel4.Size = new System.Drawing.Size(155, 24);
            this.newLabel4.TabIndex = 155;
            // 
            // RampeMin
            // 
            this.RampeMin.BColor = System.Drawing.Color.Black;
            this.RampeMin.BorderWidth = 2;
            this.RampeMin.CornerRadius = 12;
            this.RampeMin.DebufFillTopLayer1 = false;
            this.RampeMin.DisplayText = "0";
            this.RampeMin.DrawBackground = true;
            this.RampeMin.DrawMe = true;
            this.RampeMin.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.RampeMin.ForeColor = System.Drawing.Color.White;
            this.RampeMin.InputField = true;
            this.RampeMin.Location = new System.Drawing.Point(15, 288);
            this.RampeMin.MyParent = this;
            this.RampeMin.TextAlign = System.Drawing.StringAlignment.Center;
            this.RampeMin.Name = "RampeMin";
            this.RampeMin.ReadOnly = false;
            this.RampeMin.Size = new System.Drawing.Size(99, 25);
            this.RampeMin.TabIndex = 11;
            this.RampeMin.ValueChanged += new NorlerexControls.NewControls.NewLabel.valueChanged(this.newLabel9_ValueChanged);
            // 
            // FrequenzMax
            // 
            this.FrequenzMax.BColor = System.Drawing.Color.Black;
            this.FrequenzMax.BorderWidth = 2;
            this.FrequenzMax.CornerRadius = 12;
            this.FrequenzMax.DebufFillTopLayer1 = false;
            this.FrequenzMax.DisplayText = "0";
            this.FrequenzMax.DrawBackground = true;
            this.FrequenzMax.DrawMe = true;
            this.FrequenzMax.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.FrequenzMax.ForeColor = System.Drawing.Color.White;
            this.FrequenzMax.InputField = true;
            this.FrequenzMax.Location = new System.Drawing.Point(193, 184);
            this.FrequenzMax.MyParent = this;
            this.FrequenzMax.TextAlign = System.Drawing.StringAlignment.Center;
            this.FrequenzMax.Name = "FrequenzMax";
            this.FrequenzMax.ReadOnly = false;
            this.FrequenzMax.Size = new System.Drawing.Size(99, 25);
            this.FrequenzMax.TabIndex = 8;
            this.FrequenzMax.ValueChanged += new NorlerexControls.NewControls.NewLabel.valueChanged(this.newLabel12_ValueChanged);
            // 
            // RampeMax
            // 
            this.RampeMax.BColor = System.Drawing.Color.Black;
            this.RampeMax.BorderWidth = 2;
            this.RampeMax.CornerRadius = 12;
            this.RampeMax.DebufFillTopLayer1 = false;
            this.RampeMax.DisplayText = "0";
            this.RampeMax.DrawBackground = true;
            this.RampeMax.DrawMe = true;
            this.RampeMax.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.RampeMax.ForeColor = System.Drawing.Color.White;
            this.RampeMax.InputField = true;
            this.RampeMax.Location = new System.Drawing.Point(193, 288);
            this.RampeMax.MyParent = this;
            this.RampeMax.TextAlign = System.Drawing.StringAlignment.Center;
            this.RampeMax.Name = "RampeMax";
            this.RampeMax.ReadOnly = false;
            this.RampeMax.Size = new System.Drawing.Size(99, 25);
            this.RampeMax.TabIndex = 12;
            this.RampeMax.ValueChanged += new NorlerexControls.NewControls.NewLabel.valueChanged(this.newLabel10_ValueChanged);
            // 
            // newLabel5
            // 
            this.newLabel5.BackColor = System.Drawing.Color.White;
            this.newLabel5.BColor = System.Drawing.Color.Transparent;
            this.newLabel5.BorderWidth = 2;
            this.newLabel5.CornerRadius = 12;
            this.newLabel5.DebufFillTopLayer1 = false;
            this.newLabel5.DisplayText = "@TEXT_AMPLITUDE Max";
            this.newLabel5.DrawBackground = true;
            this.newLabel5.DrawMe = true;
            this.newLabel5.FColor = System.Drawing.Color.Transparent;
            this.newLabel5.InputField = false;
            this.newLabel5.Location = new System.Drawing.Point(193, 210);
            this.newLabel5.MyParent = this;
            this.newLabel5.Name = "newLabel5";
            this.newLabel5.ReadOnly = false;
            this.newLabel5.Size = new System.Drawing.Size(155, 24);
            this.newLabel5.TabIndex = 156;
            // 
            // newLabel6
            // 
            this.newLabel6.BackColor = System.Drawing.Color.White;
            this.newLabel6.BColor = System.Drawing.Color.Transparent;
            this.newLabel6.BorderWidth = 2;
            this.newLabel6.CornerRadius = 12;
            this.newLabel6.DebufFillTopLayer1 = false;
            this.newLabel6.DisplayText = "@TEXT_RAMP Max";
            this.newLabel6.DrawBackground = true;
            this.newLabel6.DrawMe = true;
            this.newLabel6.FColor = System.Drawing.Color.Transparent;
            this.newLabel6.InputField = false;
            this.newLabel6.Location = new System.Drawing.Point(193, 262);
            this.newLabel6.MyParent = this;
            this.newLabel6.Name = "newLabel6";
            this.newLabel6.ReadOnly = false;
            this.newLabel6.Size = new System.Drawing.Size(155, 24);
            this.newLabel6.TabIndex = 157;
            // 
            // AmplitudeMax
            // 
            this.AmplitudeMax.BColor = System.Drawing.Color.Black;
            this.AmplitudeMax.BorderWidth = 2;
            this.AmplitudeMax.CornerRadius = 12;
            this.AmplitudeMax.DebufFillTopLayer1 = false;
            this.AmplitudeMax.DisplayText = "0";
            this.AmplitudeMax.DrawBackground = true;
            this.AmplitudeMax.DrawMe = true;
            this.AmplitudeMax.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.AmplitudeMax.ForeColor = System.Drawing.Color.White;
            this.AmplitudeMax.InputField = true;
            this.AmplitudeMax.Location = new System.Drawing.Point(193, 235);
            this.AmplitudeMax.MyParent = this;
            this.AmplitudeMax.TextAlign = System.Drawing.StringAlignment.Center;
            this.AmplitudeMax.Name = "AmplitudeMax";
            this.AmplitudeMax.ReadOnly = false;
            this.AmplitudeMax.Size = new System.Drawing.Size(99, 25);
            this.AmplitudeMax.TabIndex = 10;
            this.AmplitudeMax.ValueChanged += new NorlerexControls.NewControls.NewLabel.valueChanged(this.newLabel11_ValueChanged);
            // 
            // Group2
            // 
            this.Group2.BackColor = System.Drawing.Color.White;
            this.Group2.BColor = System.Drawing.Color.Black;
            this.Group2.BorderWidth = 2;
            this.Group2.CornerRadius = 20;
            this.Group2.DebufFillTopLayer1 = false;
            this.Group2.DrawBackground = true;
            this.Group2.DrawMe = true;
            this.Group2.FColor = System.Drawing.Color.White;
            this.Group2.Location = new System.Drawing.Point(1, 157);
            this.Group2.MyParent = this;
            this.Group2.Name = "Group2";
            this.Group2.ReadOnly = false;
            this.Group2.Size = new System.Drawing.Size(455, 177);
            this.Group2.TabIndex = 152;
            // 
            // Group1
            // 
            this.Group1.BackColor = System.Drawing.Color.White;
            this.Group1.BColor = System.Drawing.Color.Black;
            this.Group1.BorderWidth = 2;
            this.Group1.CornerRadius = 20;
            this.Group1.DebufFillTopLayer1 = false;
            this.Group1.DrawBackground = true;
            this.Group1.DrawMe = true;
            this.Group1.FColor = System.Drawing.Color.White;
            this.Group1.Location = new System.Drawing.Point(1, 1);
            this.Group1.MyParent = this;
            this.Group1.Name = "Group1";
            this.Group1.ReadOnly = false;
            this.Group1.Size = new System.Drawing.Size(455, 152);
            this.Group1.TabIndex = 150;
            // 
            // newLabel13
            // 
            this.newLabel13.BackColor = System.Drawing.Color.White;
            this.newLabel13.BColor = System.Drawing.Color.Transparent;
            this.newLabel13.BorderWidth = 2;
            this.newLabel13.CornerRadius = 12;
            this.newLabel13.DebufFillTopLayer1 = false;
            this.newLabel13.DisplayText = "Com @TEXT_IPADDR";
            this.newLabel13.DrawBackground = true;
            this.newLabel13.DrawMe = true;
            this.newLabel13.FColor = System.Drawing.Color.Transparent;
            this.newLabel13.InputField = false;
            this.newLabel13.Location = new System.Drawing.Point(14, 7);
            this.newLabel13.MyParent = this;
            this.newLabel13.Name = "newLabel13";
            this.newLabel13.ReadOnly = false;
            this.newLabel13.Size = new System.Drawing.Size(138, 24);
            this.newLabel13.TabIndex = 165;
            // 
            // COMIP_TextBox
            // 
            this.COMIP_TextBox.BColor = System.Drawing.Color.Black;
            this.COMIP_TextBox.BorderWidth = 2;
            this.COMIP_TextBox.CornerRadius = 12;
            this.COMIP_TextBox.DebufFillTopLayer1 = false;
            this.COMIP_TextBox.DisplayText = "127.0.0.1";
            this.COMIP_TextBox.DrawBackground = true;
            this.COMIP_TextBox.DrawMe = true;
            this.COMIP_TextBox.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.COMIP_TextBox.ForeColor = System.Drawing.Color.White;
            this.COMIP_TextBox.InputField = true;
            this.COMIP_TextBox.Location = new System.Drawing.Point(14, 32);
            this.COMIP_TextBox.MyParent = this;
            this.COMIP_TextBox.Name = "COMIP_TextBox";
            this.COMIP_TextBox.ReadOnly = false;
            this.COMIP_TextBox.Size = new System.Drawing.Size(99, 25);
            this.COMIP_TextBox.TabIndex = 1;
            // 
            // newLabel14
            // 
            this.newLabel14.BackColor = System.Drawing.Color.White;
            this.newLabel14.BColor = System.Drawing.Color.Transparent;
            this.newLabel14.BorderWidth = 2;
            this.newLabel14.CornerRadius = 12;
            this.newLabel14.DebufFillTopLayer1 = false;
            this.newLabel14.DisplayText = "Config @TEXT_IPADDR";
            this.newLabel14.DrawBackground = true;
            this.newLabel14.DrawMe = true;
            this.newLabel14.FColor = System.Drawing.Color.Transparent;
            this.newLabel14.InputField = false;
            this.newLabel14.Location = new System.Drawing.Point(14, 60);
            this.newLabel14.MyParent = this;
            this.newLabel14.Name = "newLabel14";
            this.newLabel14.ReadOnly = false;
            this.newLabel14.Size = new System.Drawing.Size(126, 24);
            this.newLabel14.TabIndex = 166;
            // 
            // newLabel15
            // 
            this.newLabel15.BackColor = System.Drawing.Color.White;
            this.newLabel15.BColor = System.Drawing.Color.Transparent;
            this.newLabel15.BorderWidth = 2;
            this.newLabel15.CornerRadius = 12;
            this.newLabel15.DebufFillTopLayer1 = false;
            this.newLabel15.DisplayText = "Com @TEXT_GATEWAY";
            this.newLabel15.DrawBackground = true;
            this.newLabel15.DrawMe = true;
            this.newLabel15.FColor = System.Drawing.Color.Transparent;
            this.newLabel15.InputField = false;
            this.newLabel15.Location = new System.Drawing.Point(145, 60);
            this.newLabel15.MyParent = this;
            this.newLabel15.Name = "newLabel15";
            this.newLabel15.ReadOnly = false;
            this.newLabel15.Size = new System.Drawing.Size(124, 24);
            this.newLabel15.TabIndex = 167;
            // 
            // COMSubnet_TextBox
            // 
            this.COMSubnet_TextBox.BColor = System.Drawing.Color.Black;
            this.COMSubnet_TextBox.BorderWidth = 2;
            this.COMSubnet_TextBox.CornerRadius = 12;
            this.COMSubnet_TextBox.DebufFillTopLayer1 = false;
            this.COMSubnet_TextBox.DisplayText = "0.0.0.0";
            this.COMSubnet_TextBox.DrawBackground = true;
            this.COMSubnet_TextBox.DrawMe = true;
            this.COMSubnet_TextBox.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.COMSubnet_TextBox.ForeColor = System.Drawing.Color.White;
            this.COMSubnet_TextBox.InputField = true;
            this.COMSubnet_TextBox.Location = new System.Drawing.Point(145, 85);
            this.COMSubnet_TextBox.MyParent = this;
            this.COMSubnet_TextBox.Name = "COMSubnet_TextBox";
            this.COMSubnet_TextBox.ReadOnly = false;
            this.COMSubnet_TextBox.Size = new System.Drawing.Size(99, 25);
            this.COMSubnet_TextBox.TabIndex = 4;
            // 
            // CONF_IPTextBox
            // 
            this.CONF_IPTextBox.BColor = System.Drawing.Color.Black;
            this.CONF_IPTextBox.BorderWidth = 2;
            this.CONF_IPTextBox.CornerRadius = 12;
            this.CONF_IPTextBox.DebufFillTopLayer1 = false;
            this.CONF_IPTextBox.DisplayText = "127.0.0.1";
            this.CONF_IPTextBox.DrawBackground = true;
            this.CONF_IPTextBox.DrawMe = true;
            this.CONF_IPTextBox.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.CONF_IPTextBox.ForeColor = System.Drawing.Color.White;
            this.CONF_IPTextBox.InputField = true;
            this.CONF_IPTextBox.Location = new System.Drawing.Point(14, 85);
            this.CONF_IPTextBox.MyParent = this;
            this.CONF_IPTextBox.Name = "CONF_IPTextBox";
            this.CONF_IPTextBox.ReadOnly = false;
            this.CONF_IPTextBox.Size = new System.Drawing.Size(99, 25);
            this.CONF_IPTextBox.TabIndex = 3;
            // 
            // DNSTextBox
            // 
            this.DNSTextBox.BColor = System.Drawing.Color.Black;
            this.DNSTextBox.BorderWidth = 2;
            this.DNSTextBox.CornerRadius = 12;
            this.DNSTextBox.DebufFillTopLayer1 = false;
            this.DNSTextBox.DisplayText = "0.0.0.0";
            this.DNSTextBox.DrawBackground = true;
            this.DNSTextBox.DrawMe = true;
            this.DNSTextBox.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.DNSTextBox.ForeColor = System.Drawing.Color.White;
            this.DNSTextBox.InputField = true;
            this.DNSTextBox.Location = new System.Drawing.Point(273, 85);
            this.DNSTextBox.MyParent = this;
            this.DNSTextBox.Name = "DNSTextBox";
            this.DNSTextBox.ReadOnly = false;
            this.DNSTextBox.Size = new System.Drawing.Size(99, 25);
            this.DNSTextBox.TabIndex = 5;
            // 
            // newLabel17
            // 
            this.newLabel17.BackColor = System.Drawing.Color.White;
            this.newLabel17.BColor = System.Drawing.Color.Transparent;
            this.newLabel17.BorderWidth = 2;
            this.newLabel17.CornerRadius = 12;
            this.newLabel17.DebufFillTopLayer1 = false;
            this.newLabel17.DisplayText = "DNS";
            this.newLabel17.DrawBackground = true;
            this.newLabel17.DrawMe = true;
            this.newLabel17.FColor = System.Drawing.Color.Transparent;
            this.newLabel17.InputField = false;
            this.newLabel17.Location = new System.Drawing.Point(273, 60);
            this.newLabel17.MyParent = this;
            this.newLabel17.TextAlign = System.Drawing.StringAlignment.Center;
            this.newLabel17.Name = "newLabel17";
            this.newLabel17.ReadOnly = false;
            this.newLabel17.Size = new System.Drawing.Size(98, 24);
            this.newLabel17.TabIndex = 169;
            // 
            // BtnSetSetup
            // 
            this.BtnSetSetup.BColor = System.Drawing.Color.Black;
            this.BtnSetSetup.BorderWidth = 2;
            this.BtnSetSetup.ClickedColor = System.Drawing.Color.DarkGray;
            this.BtnSetSetup.CornerRadius = 15;
            this.BtnSetSetup.DebufFillTopLayer1 = false;
            this.BtnSetSetup.DisplayText = "@TEXT_SET";
            this.BtnSetSetup.DrawBackground = true;
            this.BtnSetSetup.DrawMe = true;
            this.BtnSetSetup.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.BtnSetSetup.ForeColor = System.Drawing.Color.White;
            this.BtnSetSetup.Location = new System.Drawing.Point(335, 117);
            this.BtnSetSetup.MyParent = this;
            this.BtnSetSetup.Name = "BtnSetSetup";
            this.BtnSetSetup.ReadOnly = false;
            this.BtnSetSetup.Size = new System.Drawing.Size(102, 30);
            this.BtnSetSetup.TabIndex = 6;
            this.BtnSetSetup.UnclickedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.BtnSetSetup.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BtnSetSetup_MouseDown);
            // 
            // LabelPassword
            // 
            this.LabelPassword.BColor = System.Drawing.Color.Black;
            this.LabelPassword.BorderWidth = 2;
            this.LabelPassword.CornerRadius = 12;
            this.LabelPassword.DebufFillTopLayer1 = false;
            this.LabelPassword.DisplayText = "0000";
            this.LabelPassword.DrawBackground = true;
            this.LabelPassword.DrawMe = true;
            this.LabelPassword.FColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.LabelPassword.ForeColor = System.Drawing.Color.White;
            this.LabelPassword.InputField = true;
            this.LabelPassword.Location = new System.Drawing.Point(336, 32);
            this.LabelPassword.MyParent = this;
            this.LabelPassword.TextAlign = System.Drawing.StringAlignment.Center;
            this.LabelPassword.Name = "LabelPassword";
            this.LabelPassword.ReadOnly = false;
            this.LabelPassword.Size = new System.Drawing.Size(99, 25);
            this.LabelPassword.TabIndex = 2;
            // 
            // newLabel16
            // 
            this.newLabel16.BackColor = System.Drawing.Color.White;
            this.newLabel16.BColor = System.Drawing.Color.Transparent;
            this.newLabel16.BorderWidth = 2;
            this.newLabel16.CornerRadius = 12;
            this.newLabel16.DebufFillTopLayer1 = false;
            this.newLabel16.DisplayText = "@TEXT_PASSWORD";
            this.newLabel16.DrawBackground = false;
            this.newLabel16.DrawMe = true;
            this.newLabel16.FColor = System.Drawing.Color.Transparent;
            this.newLabel16.InputField = false;
            this.newLabel16.Location = new System.Drawing.Point(335, 7);
            this.newLabel16.MyParent = this;
            this.newLabel16.Name = "newLabel16";
            this.newLabel16.ReadOnly = false;
            this.newLabel16.Size = new System.Drawing.Size(111, 24);
            this.newLabel16.TabIndex = 168;
            // 
            // ExtendedDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(458, 335);
            this.ControlBox = false;
            this.Controls.Add(this.FrequenzMin);
            this.Controls.Add(this.AmplitudeMin);
            this.Controls.Add(this.BtnSetConfig);
            this.Controls.Add(this.RampeMin);
            this.Controls.Add(this.FrequenzMax);
            this.Controls.Add(this.RampeMax);
            this.Controls.Add(this.AmplitudeMax);
            this.Controls.Add(this.CONF_IPTextBox);
            this.Controls.Add(this.COMIP_TextBox);
            this.Controls.Add(this.LabelPassword);
            this.Controls.Add(this.DNSTextBox);
            this.Controls.Add(this.COMSubnet_TextBox);
            this.Controls.Add(this.BtnSetSetup);
            this.Controls.Add(this.newLabel2);
            this.Controls.Add(this.newLabel3);
            this.Controls.Add(this.newLabel6);
            this.Controls.Add(this.newLabel5);
            this.Controls.Add(this.newLabel4);
            this.Controls.Add(this.newLabel1);
            this.Controls.Add(this.newLabel16);
            this.Controls.Add(this.newLabel17);
            this.Controls.Add(this.newLabel15);
            this.Controls.Add(this.newLabel14);
            this.Controls.Add(this.newLabel13);
            this.Controls.Add(this.Group1);
            this.Controls.Add(this.Group2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ExtendedDlg";
            this.Text = "extended";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ExtendedDlg_Load);
            this.ResumeLayout(false);
        }

        #endregion Windows-Form-Designer

        #endregion Designer generated code
    }
}
