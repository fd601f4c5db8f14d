/*
 * Hosts the server's main window: a form that lives in the tray, owns the one static AdsServer,
 * lets the user connect or disconnect it, and shows a filtered log of Logger messages with the
 * newest first. The constructor builds the controls, subscribes AppendLogStringEx to Logger and
 * runs DoCreateOperations. DoCreateOperations restores the filter checkboxes from
 * Program.Settings, creates the tray icon and hooks the AppDomain exception events. On Load the
 * form stays hidden, creates the server, registers it with ASTFactory and starts a connect after
 * half a second. Each message passes through AppendLogItemToListView, which checks the
 * FormFunctions Show flags and inserts a row inside UIThreadInvoke; toggling a checkbox rebuilds
 * the list and saves the setting.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Norlerex.Common;
using Norlerex.DCON.Common.Licence;
using Norlerex.DCON.Server.Controls;
using Norlerex.DCON.Server.Infrastructure;
using Norlerex.DCON.Server.Infrastructure.Analytics;
using Norlerex.DCON.Server.Infrastructure.Interfaces;
using Norlerex.DCON.Server.Infrastructure.Server;
using Norlerex.DCON.Server.Properties;
 
#pragma warning disable SA1313 // Parameter names must begin with lower-case letter - intentional
 
namespace Norlerex.DCON.Server.Gui
{
    /// <summary>
    /// Gives the form a fixed COM GUID and names NorlerexLProv as its licence provider type.
    /// </summary>
    [Guid("5C4CAB49-B40E-4DCC-8F0D-01A746658822")]
    [LicenseProvider(typeof(NorlerexLProv))]
    
    /// <summary>
    /// contains the main form of the server gui
    /// </summary>
    internal sealed class ServerForm : Form
	{
		#region Fields
 
                /// <summary>
                /// Static port handed to every AdsServer this form creates, both in the Load
                /// handler and in ButtonConnect_Click; it is 27000 until the constructor overwrites
                /// it.
                /// </summary>
                [DefaultValue(27000)]
public static ushort ADSServerPort { get; private set; } = 27000;
        /// <summary>
        /// Holds the form caption as InitializeComponent set it, before Load appends the version;
        /// it is the title of the box opened by double-clicking a log row.
        /// </summary>
        private string WindowTitle;
        /// <summary>
        /// Cached dialogs (About, device info and HelpBrowserDlg below): each is reused while alive
        /// and recreated when null or checkDisposed() reports it gone.
        /// </summary>
        private AboutWindow AboutWindowInstance;
        private DeviceInfoForm DeviceInfoWindowInstance;
        /// <summary>
        /// Bold copy of the log list's font, applied to message cells that contain " &gt;&gt; " or
        /// " &lt;&lt; ".
        /// </summary>
        private readonly System.Drawing.Font BoldFont;

        /// <summary>
        /// Created in CreateTrayIcon; the form hides into this icon when minimized and comes back
        /// through its menu or a double-click.
        /// </summary>
        private NotifyIcon TrayIcon;
        private ContextMenuStrip TrayMenu;
        /// <summary>
        /// Distance in pixels within which OnResizeEnd snaps the window to an edge;
        /// DoCreateOperations also passes it to ThreadPool.SetMinThreads.
        /// </summary>
        private const int SnapDist = 15;

        private IContainer components;
        private ListView listViewLog;
        private StyledButtonSuccess buttonConnect;
        private StyledButtonCancel buttonDisconnect;
        private StyledButtonNeutral buttonClearLog;
        private CheckBox checkBoxExtendedLogging;
        private Button buttonTestCommand;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ImageList imageListLogView;
        private CheckBox checkBoxWarnings;
        private CheckBox checkBoxErrors;
        private CheckBox checkBoxInformations;
        private CheckBox checkBoxDebug;
        private CheckBox checkBoxSuccess;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonExit;
        private ToolStripButton toolStripButtonHelp;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton toolStripButtonSettings;
        private ToolStripButton toolStripButtonInfo;
        private ToolStripButton toolStripButtonDeviceInfo;
        private CheckBox CBOtherMessages;
        private ToolStripButton toolStripButtonOpenLog;
        private HelpfilebrowserForm HelpBrowserDlg;
        /// <summary>
        /// Guards the Load handler so that server creation and the delayed connect run only on the
        /// first Load.
        /// </summary>
        private bool FormLoaded;
		#endregion Fields
 
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerForm"/> class.
        /// </summary>
        /// <param name="port">The port.</param>
        public ServerForm(ushort port)
        {
            // manage visual stuff manually
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);

            // Must come first: the font taken for BoldFont and every control that
            // DoCreateOperations touches exist only after this call.
            this.InitializeComponent();

            // Handler an Logger übergeben.
            Logger.AppendLogItemExEvent += this.AppendLogStringEx;

            BoldFont = new Font(listViewLog.Font, FontStyle.Bold);

            // AutoScale nicht auf den Skalierungsfaktor einer bestimmten Auflösung anpassen. Dieser Code
            // ist zur für die allgemeine Darstellung auf Displays in allen Auflösungen notwendig.
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;

            // Only the port is stored here; the server itself is created later in the Load
            // handler, which reads this value.
            ADSServerPort = port;
            this.DoCreateOperations();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public static AdsServer Server { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether log files should be written to disk.
        /// </summary>
        [DefaultValue(false)]
        public static bool WriteLogFile { get; set; }

        /// <summary>
        /// Static flag that makes AdjustColumnWidth size the columns only for the first row after
        /// start or after Clear log.
        /// </summary>
        private static bool ColumnWidthAlreadySet { get; set; }
		#endregion Properties
 
        #region Methods

        /// <summary>
        /// Runs for every exception thrown in the AppDomain, caught or not. The StackTrace is built
        /// every time, but output is written only while a debugger is attached.
        /// </summary>
        internal static void CurrentDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Logger.LogExtendedDebug($"DEBUG:[FirstChanceException]: Sender= {sender} Msg:{e.Exception.Message}");
            }

            // Passing true asks for file, line and column data; without debug symbols GetFileName
            // returns null and the line and column numbers are 0.
            var st = new StackTrace(e.Exception, true);
            var frames = st.GetFrames();
            if (frames == null)
            {
                return;
            }
            if (Debugger.IsAttached)
            {
                Logger.LogExtendedDebug(
                "DEBUG:" + "(STACKTRACE --->> " + e.Exception.StackTrace);
            }

            // Each frame becomes one Exception-type entry shaped as file:method(line,column), for
            // example "Server.cs:Connect(42,13)".
            foreach (var frame in frames)
            {
                if (Debugger.IsAttached)
                {
                    FormFunctions.LoggerItemAddEx(
                    string.Format(
                          CultureInfo.InvariantCulture,
                          "{0}:{1}({2},{3})",
                          frame.GetFileName(),
                          frame.GetMethod().Name,
                          frame.GetFileLineNumber(),
                          frame.GetFileColumnNumber()),
                      LogMessageType.Exception);
                }
            }
            if (Debugger.IsAttached)
            {
                Logger.LogExtendedDebug("DEBUG:" + "<<--- STACKTRACE END)");
            }
        }

        /// <summary>
        /// Only logs the exception object; a handler on this event cannot keep the runtime from
        /// ending the process.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logger.LogExtendedDebug($"[Unhandled Exception]: {e.ExceptionObject}");
        }

        /// <summary>
        /// Both buttons are disabled, and Refresh repaints them at once, before the Connect call,
        /// which can take time.
        /// </summary>
        private void ButtonConnect_Click(object sender, EventArgs e)
        {
            try
            {
                buttonConnect.Enabled = false;
                buttonDisconnect.Enabled = false;
                this.Refresh();

                // Server is null after a disconnect has disposed it, so a fresh server is built
                // and registered; the first server comes from the Load handler.
                if (Server == null)
                {
                    Server = new AdsServer(ADSServerPort, "NORLEREX Connect ADS Server", this);
                    ASTFactory.RegisterADSServer(Server);
                }

                Server.Connect();
                // When Connect did not succeed, both buttons stay disabled; IPC_SetConnectedState
                // is the method in this form that sets them from a connection state.
                if (!Server.IsConnected)
                {
                    return;
                }

                Server.RefreshSlotAllocation();
                var message = $"Server is connected to port {ASTFactory.Server.Address.Port}";
                Logger.LogSuccess(message);
                buttonConnect.Enabled = false;
                buttonDisconnect.Enabled = true;
                this.Refresh();

                // The balloon is shown only while the tray icon is visible; CreateTrayIcon shows
                // it and only Dispose hides it.
                if (TrayIcon.Visible)
                {
                    TrayIcon.ShowBalloonTip(2000, this.Text, message, ToolTipIcon.Info);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged rather than rethrown, and the buttons keep whatever state
                // they had when the exception was thrown.
                Logger.LogError("Server Connect failed:" + ex.Message);
            }
        }

        /// <summary>
        /// Disconnecting disposes the server and sets the static Server to null, so the next
        /// Connect builds a new one; it also closes the device info window.
        /// </summary>
        private void ButtonDisconnect_Click(object sender, EventArgs e)
        {
            try
            {
                buttonConnect.Enabled = false;
                buttonDisconnect.Enabled = false;
                this.Refresh();

                if (!Server.IsConnected)
                {
                    Logger.LogInformation("Server is already disconnected");
                }
                else
                {
                    Logger.LogSuccess("Server will be disconnected. (All Devices will be deleted.)");
                    buttonConnect.Enabled = true;
                    buttonDisconnect.Enabled = false;
                    Server.Dispose();
                    Server = null;
                    this.CloseDeviceInfoWindow();
                    Logger.LogSuccess("Server is now disconnected.");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Disconnect failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Clears both the visible rows and the messages FormFunctions keeps, and resets the flag
        /// so the next row sizes the columns again.
        /// </summary>
        private void ButtonClearLog_Click(object sender, EventArgs e)
        {
            listViewLog.Items.Clear();
            FormFunctions.ClearLogMessages();
            ColumnWidthAlreadySet = false;
        }

        /// <summary>
        /// Every filter handler follows the same order: set the FormFunctions flag first, because
        /// UpdateLogListView and ShouldMessageBeShown read it, then rebuild the list, then save the
        /// setting.
        /// </summary>
        private void CheckBoxSuccess_CheckedChanged(object sender, EventArgs e)
        {
            FormFunctions.ShowSuccess = checkBoxSuccess.Checked;
            this.UpdateLogListView();
            Program.Settings.ViewSuccessLog = checkBoxSuccess.Checked;
            Program.Settings.Save();
        }

        private void CheckBoxInformations_CheckedChanged(object sender, EventArgs e)
        {
            FormFunctions.ShowInformations = checkBoxInformations.Checked;
            this.UpdateLogListView();
            Program.Settings.ViewInformationLog = checkBoxInformations.Checked;
            Program.Settings.Save();
        }

        private void CheckBoxWarnings_CheckedChanged(object sender, EventArgs e)
        {
            FormFunctions.ShowWarnings = checkBoxWarnings.Checked;
            this.UpdateLogListView();
            Program.Settings.ViewWarningLog = checkBoxWarnings.Checked;
            Program.Settings.Save();
        }

        private void CheckBoxErrors_CheckedChanged(object sender, EventArgs e)
        {
            FormFunctions.ShowErrors = checkBoxErrors.Checked;
            this.UpdateLogListView();
            Program.Settings.ViewErrorLog = checkBoxErrors.Checked;
            Program.Settings.Save();
        }

        private void CheckBoxDebug_CheckedChanged(object sender, EventArgs e)
        {
            FormFunctions.ShowDebugMessages = checkBoxDebug.Checked;
            this.UpdateLogListView();
            Program.Settings.ViewDebugLog = checkBoxDebug.Checked;
            Program.Settings.Save();
        }

        /// <summary>
        /// ShouldMessageBeShown does not test ShowMouseMessages, so this rebuild filters on the
        /// other flags only.
        /// </summary>
        private void CheckBoxExtendedLogging_CheckedChanged(object sender, EventArgs e)
        {
            FormFunctions.ShowMouseMessages = checkBoxExtendedLogging.Checked;
            this.UpdateLogListView();
            Program.Settings.ExtendedLogging = checkBoxExtendedLogging.Checked;
            Program.Settings.Save();
        }

		/// <summary>
		/// When minimized, Bounds holds the minimized placement, so RestoreBounds is saved instead;
		/// Load applies the saved value on the next start.
		/// </summary>
		private void ADSHttpServerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Program.Settings.LastWindowBounds = this.WindowState == FormWindowState.Minimized ? this.RestoreBounds : this.Bounds;
            Program.Settings.Save();
        }

        private void ADSHttpServerForm_Load(object sender, EventArgs e)
        {
            // Mono raises Load again whenever the window handle is re-created (ShowInTaskbar), and
            // the form and its server are set up once.
            if (FormLoaded)
            {
                return;
            }

            FormLoaded = true;
            // hide always the start window
            if (!Program.Settings.LastWindowBounds.IsEmpty)
            {
                // An empty rectangle means no bounds were saved yet, and the designer size and
                // position are kept.
                this.Bounds = Program.Settings.LastWindowBounds;
            }

            // The window starts out of sight and off the taskbar, reachable through the tray icon;
            // OnMenuShow reverses both settings.
            Visible = false;
            ShowInTaskbar = false;
            // The version is appended after WindowTitle and the tray tooltip were taken from Text
            // in the constructor, so neither of them contains it.
            this.Text += " - V" + ResourcesXP.DCON_Version;
            // Creates the server unconditionally; ButtonConnect_Click only creates one when Server
            // is null.
            Server = new AdsServer(ADSServerPort, "Norlerex Connect Srv", this);
            ASTFactory.RegisterADSServer(Server);

            // Connects automatically 500 ms after Load. PerformClick raises Click only when the
            // button can be selected, so a minimized form calls the handler directly.
            AsyncUtils.DelayCall(500, () =>
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.ButtonConnect_Click(this, EventArgs.Empty);
                }
                else
                {
                    this.buttonConnect.PerformClick();
                }
            });
        }
        #region Private: Methods

        /// <summary>
        /// Runs once from the constructor, after InitializeComponent, to finish setting up the
        /// controls, settings, tray icon and process-wide hooks.
        /// </summary>
        private void DoCreateOperations()
        {
            WindowTitle = Text ?? "";
            SuspendLayout();
            // The order of the images fixes the ImageIndex values used by SelectIconForMessageType
            // and GetMessageBoxIconForMessageBox: 0 info, 1 warning, 2 error, 3 success, 4 debug.
            imageListLogView.Images.Clear();
            imageListLogView.Images.Add(ResourcesXP.info);
            imageListLogView.Images.Add(ResourcesXP.warning);
            imageListLogView.Images.Add(ResourcesXP.error);
            imageListLogView.Images.Add(ResourcesXP.ok);
            imageListLogView.Images.Add(ResourcesXP.bug);
            CBOtherMessages.Visible = false;

            // The saved states are applied before the CheckedChanged handlers are attached below,
            // so restoring them neither rebuilds the list nor saves settings again; they replace
            // the designer defaults, where Warnings and Errors start checked.
            checkBoxSuccess.Checked = Program.Settings.ViewSuccessLog;
            checkBoxErrors.Checked = Program.Settings.ViewErrorLog;
            checkBoxWarnings.Checked = Program.Settings.ViewWarningLog;
            checkBoxInformations.Checked = Program.Settings.ViewInformationLog;
            checkBoxDebug.Checked = Program.Settings.ViewDebugLog;
            imageListLogView.ColorDepth = ColorDepth.Depth24Bit;
            imageListLogView.TransparentColor = Color.Transparent;
            listViewLog.UseCompatibleStateImageBehavior = false;
            listViewLog.GridLines = true;

            // The columns are added here rather than in InitializeComponent: column 0 holds the
            // time and column 1 the message, with designer widths of 145 and 485.
            listViewLog.Columns.AddRange(new[] { columnHeader1, columnHeader2 });
            // Keeps the message column filling the width of the list whenever the list is resized.
            listViewLog.Resize += this.ListViewLog_Resize;

            // start minimized
            WindowState = FormWindowState.Minimized;

            MinimumSize = new Size(605, 250);

            checkBoxExtendedLogging.BackColor = Color.Transparent;
            checkBoxExtendedLogging.CheckedChanged += this.CheckBoxExtendedLogging_CheckedChanged;

            checkBoxSuccess.BackColor = Color.Transparent;
            checkBoxErrors.BackColor = Color.Transparent;
            checkBoxWarnings.BackColor = Color.Transparent;
            checkBoxInformations.BackColor = Color.Transparent;
            checkBoxDebug.BackColor = Color.Transparent;
            checkBoxSuccess.CheckedChanged += this.CheckBoxSuccess_CheckedChanged;
            checkBoxErrors.CheckedChanged += this.CheckBoxErrors_CheckedChanged;
            checkBoxWarnings.CheckedChanged += this.CheckBoxWarnings_CheckedChanged;
            checkBoxInformations.CheckedChanged += this.CheckBoxInformations_CheckedChanged;
            checkBoxDebug.CheckedChanged += this.CheckBoxDebug_CheckedChanged;

            // A checked box switches its FormFunctions flag on; an unchecked box leaves the flag
            // at whatever value it already holds.
            if (checkBoxSuccess.Checked)
            {
                FormFunctions.ShowSuccess = true;
            }

            if (checkBoxErrors.Checked)
            {
                FormFunctions.ShowErrors = true;
            }

            if (checkBoxWarnings.Checked)
            {
                FormFunctions.ShowWarnings = true;
            }

            if (checkBoxInformations.Checked)
            {
                FormFunctions.ShowInformations = true;
            }

            if (checkBoxDebug.Checked)
            {
                FormFunctions.ShowDebugMessages = true;
            }

            this.ResumeLayout(false);

            // The test button is hidden and its click handler is empty.
            buttonTestCommand.Visible = false;
            this.CreateTrayIcon();
            // Both AppDomain handlers are static and are added once for each form instance that is
            // constructed.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            // Sets the thread pool minimum to 15 worker threads and 15 I/O threads, so the pool
            // starts up to that many threads on demand without its usual ramp-up delay.
            ThreadPool.SetMinThreads(SnapDist, SnapDist);

            AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
        }

        private void CreateTrayIcon()
        {
            TrayMenu = new ContextMenuStrip();
            // Menu order is Exit, a separator (ToolStripItemCollection turns the text "-" into a
            // separator), Show Window and Reset Window Position.
            TrayMenu.Items.Add(new ToolStripMenuItem("Exit", ResourcesXP.exit, this.OnMenuExit));
            TrayMenu.Items.Add("-");
            TrayMenu.Items.Add("Show Window", ResourcesXP.restorewindow, this.OnMenuShow);
            TrayMenu.Items.Add("Reset Window Position", ResourcesXP.resetposition, this.OnMenuResetPosition);

            // The tooltip text is taken here, before Load appends the version; the icon is read
            // from the resource at 40 by 40 pixels.
            TrayIcon = new NotifyIcon
                       {
                           Text = this.Text,
                           Icon = new Icon(ResourcesXP.ADSServer, 40, 40)
                       };

            TrayIcon.DoubleClick += this.TrayIcon_DoubleClick;
            TrayIcon.ContextMenuStrip = TrayMenu;
            TrayIcon.Visible = true;

            // show balloon tip for a short time
            TrayIcon.ShowBalloonTip(2000, this.Text, "Server Started.", ToolTipIcon.Info);
        }

        private void TrayIcon_DoubleClick(object sender, EventArgs e)
        {
            // A double-click does the same as the Show Window menu entry.
            this.OnMenuShow(this, new EventArgs());
        }

        private void OnMenuExit(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which saves the window bounds before the form is
            // disposed.
            Close();
        }

        private void OnMenuShow(object sender, EventArgs e)
        {
            // Undoes MinimizeToTray before Restore is called.
            Visible = true;
            ShowInTaskbar = true;
            this.Restore();
        }

        /// <summary>
        /// A visible window is hidden while it moves to the top-left corner of the screen and shown
        /// again afterwards; a hidden window stays hidden.
        /// </summary>
        private void OnMenuResetPosition(object sender, EventArgs e)
        {
            bool vis = Visible;
            if (Visible == true)
            {
                Visible = false;
            }
            Location = new Point(0, 0);
            if (vis == true)
            {
                Visible = true;
            }
        }

        /// <summary>
        /// Hides the window and drops it from the taskbar; only the tray icon remains.
        /// </summary>
        private void MinimizeToTray()
        {
            Visible = false;
            ShowInTaskbar = false;
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_MINIMIZE = 0xF020;

            if (m.Msg == WM_SYSCOMMAND)
            {
                // The low four bits of the WM_SYSCOMMAND wParam are used by the system, so they
                // are masked off before comparing with SC_MINIMIZE.
                var cmd = m.WParam.ToInt32() & 0xfff0;
                if (cmd == SC_MINIMIZE)
                {
                    // used to hide the window bar after minimize on Mouse-Click
                    this.MinimizeToTray();
                }
            }

            // The message is still passed on, so the window also minimizes normally after it has
            // been hidden.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Snaps the window to an edge when it is released within SnapDist of it. The work-area
        /// checks run after the virtual-screen checks and win when both apply. Example: with the
        /// virtual screen's left edge at 0 and Left at 10, the difference of 10 is at most 15, so
        /// Left becomes 0. Top and bottom are tested only against the virtual screen.
        /// </summary>
        protected override void OnResizeEnd(EventArgs e)
        {
            base.OnResizeEnd(e);
            var screenSize = SystemInformation.VirtualScreen;
            var winScreen = Screen.FromControl(this);
            var workArea = winScreen.WorkingArea;

            if (DoSnap(Left, screenSize.Left))
            {
                Left = screenSize.Left;
            }

            if (DoSnap(Left, workArea.Left))
            {
                Left = workArea.Left;
            }

            if (DoSnap(Top, screenSize.Top))
            {
                Top = screenSize.Top;
            }

            // Arguments are reversed for the right and bottom edges so the difference stays
            // positive while the window is inside: screen right 1920 and window Right 1910 give
            // 10, so Left becomes 1920 minus Width.
            if (DoSnap(screenSize.Right, Right))
            {
                Left = screenSize.Right - Width;
            }

            if (DoSnap(workArea.Right, Right))
            {
                Left = workArea.Right - Width;
            }

            if (DoSnap(screenSize.Bottom, Bottom))
            {
                Top = screenSize.Bottom - Height;
            }
        }

        /// <summary>
        /// True only when pos lies 1 to 15 pixels past edge in the positive direction; an exact
        /// match (0) or any negative difference returns false.
        /// </summary>
        private static bool DoSnap(int pos, int edge)
        {
            var diff = pos - edge;
            return (diff > 0) && (diff <= SnapDist);
        }

 
        private void buttonTestCommand_Click(object sender, EventArgs e)
        {
        }

        #endregion Private: Methods

        #region Internal: Methods

        /// <summary>
        /// Public hook that sets the buttons from a connection state, with Connect enabled only
        /// while disconnected. The change runs inside UIThreadInvoke and is skipped when the form
        /// is already disposed by the time the delegate runs.
        /// </summary>
        public void IPC_SetConnectedState(bool connected)
        {
            this.UIThreadInvoke(() =>
            {
                if (IsDisposed)
                {
                    return;
                }
                this.buttonConnect.Enabled = !connected;
                this.buttonDisconnect.Enabled = connected;
            });
        }

        /// <summary>
        /// Does nothing when the window was never opened or is already disposed; otherwise it
        /// closes the window and drops the reference, so the next click creates a new one.
        /// </summary>
        private void CloseDeviceInfoWindow()
        {
            if (DeviceInfoWindowInstance == null || this.DeviceInfoWindowInstance.checkDisposed())
            {
                return;
            }
            DeviceInfoWindowInstance.Close();
            DeviceInfoWindowInstance = null;
        }

        private void toolStripButtonOpenLog_Click(object sender, EventArgs e)
        {
            // Opens Explorer on the log subfolder of Program.AppDataFolder.
            string logpath = Path.Combine(Program.AppDataFolder, "log");
            System.Diagnostics.Process.Start("explorer", logpath);
        }

  
                /// <summary>
                /// Teardown runs only when disposing. The server is disconnected and disposed only
                /// if it is still connected, and the tray icon is hidden before disposal so it
                /// leaves the notification area.
                /// </summary>
                protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
                if (Server != null && Server.IsConnected)
                {
                    Server.Disconnect();
                    Server.Dispose();
                    Server = null;
                }
                if (TrayIcon != null)
                {
                    TrayIcon.Visible = false;
                    TrayIcon.Icon = null;
                    TrayIcon.Dispose();
                    TrayIcon = null;
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer-style layout. It wires the list double-click, the buttons, the toolbar clicks,
        /// FormClosing and Load, while the checkbox CheckedChanged handlers are attached later in
        /// DoCreateOperations.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(ServerForm));
            this.listViewLog = new ListView();
            this.imageListLogView = new ImageList(this.components);
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.buttonConnect = new StyledButtonSuccess();
            this.buttonDisconnect = new StyledButtonCancel();
            this.buttonClearLog = new StyledButtonNeutral();
            this.buttonTestCommand = new Button();
            this.checkBoxExtendedLogging = new CheckBox();
            this.checkBoxWarnings = new CheckBox();
            this.checkBoxErrors = new CheckBox();
            this.checkBoxInformations = new CheckBox();
            this.checkBoxDebug = new CheckBox();
            this.checkBoxSuccess = new CheckBox();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButtonExit = new ToolStripButton();
            this.toolStripLabel1 = new ToolStripLabel();
            this.toolStripButtonHelp = new ToolStripButton();
            this.toolStripButtonInfo = new ToolStripButton();
            this.toolStripButtonDeviceInfo = new ToolStripButton();
            this.toolStripButtonSettings = new ToolStripButton();
            this.CBOtherMessages = new CheckBox();
            this.toolStripButtonOpenLog = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();

            //
            // listViewLog
            //
            this.listViewLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewLog.FullRowSelect = true;
            this.listViewLog.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewLog.HideSelection = false;
            this.listViewLog.Location = new System.Drawing.Point(4, 45);
            this.listViewLog.Name = "listViewLog";
            this.listViewLog.Size = new System.Drawing.Size(578, 250);
            this.listViewLog.SmallImageList = this.imageListLogView;
            this.listViewLog.TabIndex = 0;
            this.listViewLog.UseCompatibleStateImageBehavior = false;
            this.listViewLog.View = System.Windows.Forms.View.Details;
            this.listViewLog.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListViewLog_MouseDoubleClick);

            //
            // imageListLogView
            //
            this.imageListLogView.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListLogView.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListLogView.TransparentColor = System.Drawing.Color.Transparent;

            //
            // columnHeader1
            //
            this.columnHeader1.Text = "Time";
            this.columnHeader1.Width = 145;

            //
            // columnHeader2
            //
            this.columnHeader2.Text = "Message";
            this.columnHeader2.Width = 485;

            //
            // buttonConnect
            //
            this.buttonConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonConnect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(153)))), ((int)(((byte)(44)))));
            this.buttonConnect.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(153)))), ((int)(((byte)(44)))));
            this.buttonConnect.FlatAppearance.BorderSize = 0;
            this.buttonConnect.FlatAppearance.MouseDownBackColor
            = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(138)))), ((int)(((byte)(40)))));
            this.buttonConnect.FlatAppearance.MouseOverBackColor
            = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(138)))), ((int)(((byte)(40)))));
            this.buttonConnect.FlatStyle = FlatStyle.Flat;
            this.buttonConnect.ForeColor = System.Drawing.Color.White;
            this.buttonConnect.Location = new System.Drawing.Point(4, 300);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(76, 37);
            this.buttonConnect.TabIndex = 1;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.UseVisualStyleBackColor = false;
            this.buttonConnect.Click += new System.EventHandler(this.ButtonConnect_Click);

            //
            // buttonDisconnect
            //
            this.buttonDisconnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDisconnect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(62)))), ((int)(((byte)(62)))));
            this.buttonDisconnect.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(62)))), ((int)(((byte)(62)))));
            this.buttonDisconnect.FlatAppearance.BorderSize = 0;
            this.buttonDisconnect.FlatAppearance.MouseDownBackColor
            = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.buttonDisconnect.FlatAppearance.MouseOverBackColor
            = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.buttonDisconnect.FlatStyle = FlatStyle.Flat;
            this.buttonDisconnect.ForeColor = System.Drawing.Color.White;
            this.buttonDisconnect.Location = new System.Drawing.Point(85, 300);
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.Size = new System.Drawing.Size(76, 37);
            this.buttonDisconnect.TabIndex = 2;
            this.buttonDisconnect.Text = "Disconnect";
            this.buttonDisconnect.UseVisualStyleBackColor = false;
            this.buttonDisconnect.Click += new System.EventHandler(this.ButtonDisconnect_Click);

            //
            // buttonClearLog
            //
            this.buttonClearLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClearLog.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(91)))), ((int)(((byte)(91)))));
            this.buttonClearLog.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(91)))), ((int)(((byte)(91)))));
            this.buttonClearLog.FlatAppearance.BorderSize = 0;
            this.buttonClearLog.FlatAppearance.MouseDownBackColor
            = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.buttonClearLog.FlatAppearance.MouseOverBackColor
            = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.buttonClearLog.FlatStyle = FlatStyle.Flat;
            this.buttonClearLog.ForeColor = System.Drawing.Color.White;
            this.buttonClearLog.Location = new System.Drawing.Point(505, 300);
            this.buttonClearLog.Name = "buttonClearLog";
            this.buttonClearLog.Size = new System.Drawing.Size(76, 37);
            this.buttonClearLog.TabIndex = 3;
            this.buttonClearLog.Text = "Clear log";
            this.buttonClearLog.UseVisualStyleBackColor = false;
            this.buttonClearLog.Click += new System.EventHandler(this.ButtonClearLog_Click);

            //
            // buttonTestCommand
            //
            this.buttonTestCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonTestCommand.Location = new System.Drawing.Point(449, 300);
            this.buttonTestCommand.Name = "buttonTestCommand";
            this.buttonTestCommand.Size = new System.Drawing.Size(53, 37);
            this.buttonTestCommand.TabIndex = 9;
            this.buttonTestCommand.Text = "button test";
            this.buttonTestCommand.Click += buttonTestCommand_Click;

            //
            // checkBoxExtendedLogging
            //
            this.checkBoxExtendedLogging.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxExtendedLogging.Location = new System.Drawing.Point(356, 300);
            this.checkBoxExtendedLogging.Name = "checkBoxExtendedLogging";
            this.checkBoxExtendedLogging.Size = new System.Drawing.Size(136, 19);
            this.checkBoxExtendedLogging.TabIndex = 8;
            this.checkBoxExtendedLogging.Text = "MouseEvent";

            //
            // checkBoxWarnings
            //
            this.checkBoxWarnings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxWarnings.Checked = true;
            this.checkBoxWarnings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxWarnings.Location = new System.Drawing.Point(246, 300);
            this.checkBoxWarnings.Name = "checkBoxWarnings";
            this.checkBoxWarnings.Size = new System.Drawing.Size(107, 17);
            this.checkBoxWarnings.TabIndex = 5;
            this.checkBoxWarnings.Text = "Warnings";

            //
            // checkBoxErrors
            //
            this.checkBoxErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxErrors.Checked = true;
            this.checkBoxErrors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxErrors.Location = new System.Drawing.Point(167, 320);
            this.checkBoxErrors.Name = "checkBoxErrors";
            this.checkBoxErrors.Size = new System.Drawing.Size(77, 17);
            this.checkBoxErrors.TabIndex = 4;
            this.checkBoxErrors.Text = "Errors";

            //
            // checkBoxInformations
            //
            this.checkBoxInformations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxInformations.Location = new System.Drawing.Point(246, 320);
            this.checkBoxInformations.Name = "checkBoxInformations";
            this.checkBoxInformations.Size = new System.Drawing.Size(107, 17);
            this.checkBoxInformations.TabIndex = 6;
            this.checkBoxInformations.Text = "Informations";

            //
            // checkBoxDebug
            //
            this.checkBoxDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxDebug.Location = new System.Drawing.Point(356, 320);
            this.checkBoxDebug.Name = "checkBoxDebug";
            this.checkBoxDebug.Size = new System.Drawing.Size(70, 17);
            this.checkBoxDebug.TabIndex = 7;
            this.checkBoxDebug.Text = "Debug";

            //
            // checkBoxSuccess
            //
            this.checkBoxSuccess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxSuccess.Location = new System.Drawing.Point(167, 300);
            this.checkBoxSuccess.Name = "checkBoxSuccess";
            this.checkBoxSuccess.Size = new System.Drawing.Size(77, 17);
            this.checkBoxSuccess.TabIndex = 8;
            this.checkBoxSuccess.Text = "Success";

            //
            // toolStrip1
            //
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.toolStripButtonExit,
                this.toolStripLabel1,
                this.toolStripButtonHelp,
                this.toolStripButtonInfo,
                this.toolStripButtonDeviceInfo,
                this.toolStripButtonSettings,
                this.toolStripButtonOpenLog,
            });
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(586, 41);
            this.toolStrip1.TabIndex = 10;
            this.toolStrip1.Text = "toolStrip1";

            //
            // toolStripButtonExit
            //
            this.toolStripButtonExit.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExit.Image = ResourcesXP.exit;
            this.toolStripButtonExit.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonExit.Name = "toolStripButtonExit";
            this.toolStripButtonExit.Overflow = ToolStripItemOverflow.Never;
            this.toolStripButtonExit.Size = new Size(36, 36);
            this.toolStripButtonExit.Text = "&Exit";
            this.toolStripButtonExit.Click += this.ToolStripButtonExit_Click;

            //
            // toolStripLabel1
            //
            this.toolStripLabel1.Alignment = ToolStripItemAlignment.Right;
            this.toolStripLabel1.BackColor = Color.Transparent;
            this.toolStripLabel1.BackgroundImage = ResourcesXP.NORLEREX;
            this.toolStripLabel1.BackgroundImageLayout = ImageLayout.Zoom;
            this.toolStripLabel1.Margin = new Padding(5, 0, 3, 0);
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Overflow = ToolStripItemOverflow.Never;
            this.toolStripLabel1.Size = new Size(182, 41);
            this.toolStripLabel1.Text = "                                  ";

            //
            // toolStripButtonHelp
            //
            this.toolStripButtonHelp.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButtonHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = ResourcesXP.menu_question;
            this.toolStripButtonHelp.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Overflow = ToolStripItemOverflow.Never;
            this.toolStripButtonHelp.Size = new Size(36, 36);
            this.toolStripButtonHelp.Text = "&Help";
            this.toolStripButtonHelp.Click += this.toolStripButtonHelp_Click;

            //
            // toolStripButtonInfo
            //
            this.toolStripButtonInfo.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButtonInfo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonInfo.Image = ResourcesXP.menu_info;
            this.toolStripButtonInfo.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonInfo.Name = "toolStripButtonInfo";
            this.toolStripButtonInfo.Size = new Size(36, 36);
            this.toolStripButtonInfo.Text = "&Informations";
            this.toolStripButtonInfo.Click += this.ToolStripButtonInfo_Click;

            //
            // toolStripButtonDeviceInfo
            //
            this.toolStripButtonDeviceInfo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDeviceInfo.Image = ResourcesXP.menu_deviceinfo;
            this.toolStripButtonDeviceInfo.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonDeviceInfo.Name = "toolStripButtonDeviceInfo";
            this.toolStripButtonDeviceInfo.Size = new Size(36, 36);
            this.toolStripButtonDeviceInfo.Text = "Slot Info";
            this.toolStripButtonDeviceInfo.Click += this.ToolStripButtonDeviceInfo_Click;

            //
            // toolStripButtonSettings
            //
            this.toolStripButtonSettings.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButtonSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSettings.Image = ResourcesXP.header_tools;
            this.toolStripButtonSettings.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonSettings.Name = "toolStripButtonSettings";
            this.toolStripButtonSettings.Overflow = ToolStripItemOverflow.Never;
            this.toolStripButtonSettings.Size = new Size(36, 36);
            this.toolStripButtonSettings.Text = "&Settings";
            this.toolStripButtonSettings.Click += this.ToolStripButtonSettings_Click;

            //
            // CBOtherMessages
            //
            this.CBOtherMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CBOtherMessages.Checked = true;
            this.CBOtherMessages.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CBOtherMessages.Location = new System.Drawing.Point(422, 320);
            this.CBOtherMessages.Name = "CBOtherMessages";
            this.CBOtherMessages.Size = new System.Drawing.Size(70, 17);
            this.CBOtherMessages.TabIndex = 11;
            this.CBOtherMessages.Text = "Other";
            // 
            // toolStripButtonOpenLog
            // 
            this.toolStripButtonOpenLog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonOpenLog.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonOpenLog.Image")));
            this.toolStripButtonOpenLog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonOpenLog.Name = "toolStripButtonOpenLog";
            this.toolStripButtonOpenLog.Size = new System.Drawing.Size(145, 36);
            this.toolStripButtonOpenLog.Text = "Open LogFolder";
            this.toolStripButtonOpenLog.Click += new System.EventHandler(this.toolStripButtonOpenLog_Click);

            //
            // ServerForm
            //
            AutoScroll = true;
            BackColor = Color.White;
            ClientSize = new Size(586, 345);
            Controls.Add(this.CBOtherMessages);
            Controls.Add(this.toolStrip1);
            Controls.Add(this.buttonClearLog);
            Controls.Add(this.checkBoxDebug);
            Controls.Add(this.checkBoxSuccess);
            Controls.Add(this.checkBoxInformations);
            Controls.Add(this.checkBoxErrors);
            Controls.Add(this.checkBoxWarnings);
            
            Controls.Add(this.buttonTestCommand);
            
            Controls.Add(this.checkBoxExtendedLogging);
            Controls.Add(this.buttonDisconnect);
            Controls.Add(this.buttonConnect);
            Controls.Add(this.listViewLog);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Name = "ServerForm";
            Text = "NORLEREX Connect";
            FormClosing += new FormClosingEventHandler(this.ADSHttpServerForm_FormClosing);
            Load += new EventHandler(this.ADSHttpServerForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Internal: Methods

        #region Private: Methods

        /// <summary>
        /// Handler for Logger.AppendLogItemExEvent. The timestamp is taken once so the file entry
        /// and the row show the same time; the file is written whatever the filters say, and only
        /// the row is filtered.
        /// </summary>
        private void AppendLogStringEx(string message, LogMessageType type)
        {
            DateTime dateTime = DateTime.Now;

            if (WriteLogFile)
            {
                Logger.WriteLogfile(message, dateTime, type);
            }
            this.AppendLogItemToListView(message, type, dateTime);
        }

        /// <summary>
        /// Reload all Log_Messages from FormFunctions and add them to the Logger ListView
        /// </summary>
        private void UpdateLogListView()
        {
            // Rebuilds the list from the messages FormFunctions reports as shown. Each one is
            // inserted at index 0, so the rows end up in the reverse of the order the list
            // returns, and the 500-row cap applies during the rebuild.
            listViewLog.Items.Clear();
            this.SuspendLayout();
            var Messages = FormFunctions.GetShownLogMessages();
            foreach (var itm in Messages)
            {
                this.AppendLogItemToListView(itm.LogMessage, itm.LogMessageType, itm.DateAndTime);
            }
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds a new ListViewItem to the shown log list view according to the current settings
        /// </summary>
        /// <param name="message">String for the logged message</param>
        /// <param name="type">Message type (log level) of the message</param>
        /// <param name="dateTime">Timestamp taken of the message</param>
        private void AppendLogItemToListView(string message, LogMessageType type, DateTime dateTime)
        {
            try
            {
                // Formatted in the current culture before filtering, as the short date, a space
                // and the long time.
                var datetime = dateTime.ToShortDateString() + " " + dateTime.ToLongTimeString();

                if (!ShouldMessageBeShown(type))
                {
                    return;
                }

                // Messages that arrive before the window handle exists, or while the form is being
                // disposed, are not added to the list.
                if (this.IsHandleCreated && !this.Disposing && !this.IsDisposed)
                {
                    this.UIThreadInvoke(() =>
                    {
                        var item = this.CreateListViewItem(message, type, datetime);
                        // The newest row goes on top; the width adjustment and the trim to 500
                        // rows follow on every insert.
                        listViewLog.Items.Insert(0, item);
                        this.AdjustColumnWidth();
                        this.LimitListItemCount();
                    });
                }
            }
            catch (Exception ex)
            {
                // The error box runs on its own new thread, so showing it does not hold up the
                // rethrow that follows.
                new System.Threading.Thread(
                        () => System.Windows.Forms.MessageBox.Show("[AppendLogStringEx_Internal]\\n" + ex.Message, "AdsServer"))
                    .Start();
                throw;
            }
        }

        /// <summary>
        /// Each type is shown only while its own flag is set; Other is always shown, and Exception
        /// depends on ShowExtendedDebugMessages, which this form never sets. Example: a Warning
        /// while ShowWarnings is false returns false, and any type not listed also returns false.
        /// </summary>
        private static bool ShouldMessageBeShown(LogMessageType messageType)
        {
            return (FormFunctions.ShowSuccess && (messageType == LogMessageType.Success))
                   || (FormFunctions.ShowErrors && (messageType == LogMessageType.Error))
                   || (FormFunctions.ShowWarnings && (messageType == LogMessageType.Warning))
                   || (FormFunctions.ShowInformations && (messageType == LogMessageType.Information))
                   || (FormFunctions.ShowDebugMessages && (messageType == LogMessageType.Debug))
                   || (FormFunctions.ShowExtendedDebugMessages && (messageType == LogMessageType.Exception))
                   || (messageType == LogMessageType.Other);
        }

        /// <summary>
        /// Creates a new log list view item according to the message type
        /// </summary>
        /// <param name="message"></param>
        /// <param name="type"></param>
        /// <param name="datetime"></param>
        /// <returns></returns>
        private ListViewItem CreateListViewItem(string message, LogMessageType type, string datetime)
        {
            // The timestamp is the item's own text (column 0); the message goes into the sub-item
            // for column 1.
            var item = new ListViewItem(datetime);

            if (message.IndexOf(" >> ", StringComparison.InvariantCultureIgnoreCase) >= 0
                || message.IndexOf(" << ", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                // Without this setting the sub-item would take the item's style and ignore its own
                // bold font.
                item.UseItemStyleForSubItems = false;
                item.SubItems.Add(message, Color.Black, Color.Transparent, this.BoldFont); // boltfont
            }
            else
            {
                item.SubItems.Add(message);
            }

            SelectIconForMessageType(item, type);
            return item;
        }

        /// <summary>
        /// The indices match the image order set in DoCreateOperations; Exception and any unlisted
        /// type keep the default index of -1 and get no icon.
        /// </summary>
        private static void SelectIconForMessageType(ListViewItem item, LogMessageType type)
        {
            switch (type)
            {
                case LogMessageType.Information:
                    item.ImageIndex = 0;
                    break;

                case LogMessageType.Warning:
                    item.ImageIndex = 1;
                    break;

                case LogMessageType.Error:
                    item.ImageIndex = 2;
                    break;

                case LogMessageType.Success:
                    item.ImageIndex = 3;
                    break;

                case LogMessageType.Debug:
                    item.ImageIndex = 4;
                    break;

                case LogMessageType.Exception:
                    break;
            }
        }

        /// <summary>
        /// Sizes the time column to its content once, then, only when IsScrollBarVisible reports a
        /// vertical scroll bar, gives the message column the rest of the client width. The flag is
        /// set either way, so later rows skip this method until Clear log resets it.
        /// </summary>
        private void AdjustColumnWidth()
        {
            if ((listViewLog.Items.Count <= 0) || ColumnWidthAlreadySet)
            {
                return;
            }

            listViewLog.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
            // set width of column (2) to the full width of the controls client area
            if (listViewLog.IsScrollBarVisible(NativeMethods.OBJID.VSCROLL))
            {
                listViewLog.Columns[1].Width = listViewLog.ClientRectangle.Width - listViewLog.Columns[0].Width;
            }

            ColumnWidthAlreadySet = true;
        }

        /// <summary>
        /// Limits the number of items to display in the ListView
        /// <remarks>Do not use ListView.BeginUpdate(). It prevents new items from being inserted! Just don't.</remarks>
        /// </summary>
        private void LimitListItemCount()
        {
            // Called once after each insert, so removing one row is enough: the 501st row brings
            // the count to 501 and the last row, the oldest, is dropped.
            if (listViewLog.Items.Count <= 500)
            {
                return;
            }

            var item = listViewLog.Items[listViewLog.Items.Count - 1];
            listViewLog.Items.RemoveAt(listViewLog.Items.Count - 1);
            item = null;
        }

        private void ListViewLog_Resize(object sender, EventArgs e)
        {
            // Fills the remaining width minus one pixel: a client width of 574 with a 145-pixel
            // time column gives 428.
            listViewLog.Columns[1].Width = listViewLog.ClientRectangle.Width - listViewLog.Columns[0].Width - 1;
        }

        /// <summary>
        /// Shows the full text of the selected row in a message box. SubItems[1] always exists
        /// because CreateListViewItem adds the message sub-item to every row.
        /// </summary>
        private void ListViewLog_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var lview = sender as ListView;

            if (lview == null)
            {
                return;
            }

            if (lview.SelectedItems.Count <= 0)
            {
                return;
            }

            var selectedItem = lview.SelectedItems[0];

            var messageIcon = GetMessageBoxIconForMessageBox(selectedItem);

            var itemText = selectedItem.SubItems[1].Text;

            this.UIThreadInvoke(
            () =>
            {
                MessageBoxEx.Show(this, itemText, this.WindowTitle, MessageBoxButtons.OK, messageIcon);
            });
        }

        /// <summary>
        /// Info and success both map to Asterisk; debug (4) and rows without an icon (-1) get no
        /// icon.
        /// </summary>
        private static MessageBoxIcon GetMessageBoxIconForMessageBox(ListViewItem item)
        {
            switch (item.ImageIndex)
            {
                case 0:
                    return MessageBoxIcon.Asterisk;

                case 1:
                    return MessageBoxIcon.Exclamation;

                case 2:
                    return MessageBoxIcon.Hand;

                case 3:
                    return MessageBoxIcon.Asterisk;

                default:
                    return MessageBoxIcon.None;
            }
        }

        /// <summary>
        /// True draws the toolbar images at their own size; false scales them to the strip's 32 by
        /// 32 ImageScalingSize. Only ToolStripButton items are changed, so the logo label is
        /// skipped.
        /// </summary>
        public void ShowToolstripBigIcons(bool bShow)
        {
            foreach (var entry in toolStrip1.Items)
            {
                var button = entry as ToolStripButton;
                if (button != null)
                {
                    button.ImageScaling = bShow ? ToolStripItemImageScaling.None : ToolStripItemImageScaling.SizeToFit;
                }
            }
        }

        private void ToolStripButtonInfo_Click(object sender, EventArgs e)
        {
            if (AboutWindowInstance == null || AboutWindowInstance.checkDisposed())
            {
                AboutWindowInstance = new AboutWindow();
            }
            if (AboutWindowInstance.Visible == false)
            {
                // Shown only while it is not already visible, then centred over the form. Example:
                // form at X 100 and 600 wide, dialog 400 wide gives X 200.
                MaskedDialog.Show(this, AboutWindowInstance, false);
                AboutWindowInstance.Location = new Point(
                Location.X + (this.Width - AboutWindowInstance.Width) / 2,
                Location.Y + (this.Height - AboutWindowInstance.Height) / 2);
            }
        }

        private void ToolStripButtonExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ToolStripButtonSettings_Click(object sender, EventArgs e)
        {
            var licenceWindowDisplayer = new Norlerex.DCON.Common.Licence.LicenceWindowDisplayer();
            try
            {
                // Opens the licence window modally; a TypeLoadException is logged, and any other
                // exception propagates to the caller.
                licenceWindowDisplayer.ShowLicenceWindowModal(
                Program.DefaultLicenceProvider,
                new Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider.FeatureMapping());
            }
            catch (TypeLoadException ex)
            {
                // As at the start: where the window cannot be created (no WPF, as under Mono) it is
                // logged and the program goes on.
                Logger.LogError("[ServerForm] Licence window not shown: " + ex.Message);
            }
        }

        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            if (HelpBrowserDlg == null || HelpBrowserDlg.checkDisposed())
            {
                HelpBrowserDlg = new HelpfilebrowserForm();
            }
            // Unlike the About and device windows, a visible help window makes the click return at
            // once.
            if (HelpBrowserDlg.Visible == true)
            {
                return;
            }

            MaskedDialog.Show(this, HelpBrowserDlg, false);
            HelpBrowserDlg.Location = new Point(
            Location.X + (this.Width - HelpBrowserDlg.Width) / 2, Location.Y + (this.Height - HelpBrowserDlg.Height) / 2);
        }

        private void ToolStripButtonDeviceInfo_Click(object sender, EventArgs e)
        {
            if (DeviceInfoWindowInstance == null || DeviceInfoWindowInstance.checkDisposed())
            {
                DeviceInfoWindowInstance = new DeviceInfoForm();
            }
            if (DeviceInfoWindowInstance.Visible == false)
            {
                MaskedDialog.Show(this, DeviceInfoWindowInstance, false);
                var newPosX = Location.X + (this.Width - DeviceInfoWindowInstance.Width) / 2;
                var newPosY = Location.Y + (this.Height - DeviceInfoWindowInstance.Height) / 2;
                // The centred position is clamped at 0: a form at X 20 and 600 wide with an
                // 800-wide dialog gives -80, which becomes 0.
                if (newPosX < 0)
                {
                    newPosX = 0;
                }
                if (newPosY < 0)
                {
                    newPosY = 0;
                }
                DeviceInfoWindowInstance.Location = new Point(
                newPosX,
                newPosY);
            }
        }
        #endregion Private: Methods
        #endregion Methods
 
    }
}
