/*
 * Handles ADS write requests that show or hide an external browser viewer process; reads and
 * read-writes are answered as incompatible. ThreadFuncAdsWrite dispatches on the index offset, and
 * the handlers report through the shared adsError field, which becomes the write answer when one
 * is required. Showing decodes the request into the extended parameter struct and starts the
 * viewer with quoted arguments, remembering its process id. Hiding kills that process, or every
 * process with the viewer's name when no id is known. Dispose hides the viewer once.
 */
namespace Norlerex.DCON.Server.LocalPlugins.Functions.BrowserWindow
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using Norlerex.Common;
    using Norlerex.DCON.Common.LocalPlugins.Structs.BrowserWindow;
    using Norlerex.DCON.Server.Infrastructure;
    using TwinCAT.Ads;
    using AdsErrorCode = Norlerex.DCON.Server.AdsErrorCode;

    [Guid("033B0480-80D4-4A52-B370-68C18B780510")]
    public class BrowserPlugin : ADSDevice
    {
        /// <summary>
        /// Show carries the basic structure, which is converted to the extended one; ShowEx carries
        /// the extended structure directly; Hide reads no data.
        /// </summary>
        public const uint IndexOffsetShow = 0X00000001;
        public const uint IndexOffsetHide = 0X00000002;
        public const uint IndexOffsetShowEx = 0x00000011;

        /// <summary>
        /// Holds the id of the last viewer started; 0 means none is known, which makes StopDialog
        /// kill by process name instead.
        /// </summary>
        private int ProcessIdOfWindow;

        private const string BrowserProcessName = "Norlerex.BrowserViewer.exe"; // process name of executeable

        /// <summary>
        /// Parameterless constructor that PluginLoader and KnownPluginTypes use to create an
        /// instance just to read Name.
        /// </summary>
        protected BrowserPlugin()
        {
        }

        /// <summary>
        /// Matches the single MessageBuffer argument passed by the message-based ASTFactory.Get;
        /// the message itself is not used.
        /// </summary>
        public BrowserPlugin(MessageBuffer msg)
        {
        }

        public override string Name => "Browser window plugin";

        public override string Type => "Browser Window";

        public override void ThreadFuncAdsWrite(MessageBuffer msg)
        {
            // Reset first because HandleHideBrowser only writes adsError on failure, so an earlier
            // error would otherwise be sent again.
            this.adsError = AdsErrorCode.NoError;
            switch (msg.indexOffset)
            {
                case IndexOffsetHide:
                    this.HandleHideBrowser();
                    break;

                case IndexOffsetShow:
                case IndexOffsetShowEx:
                    this.HandleShowBrowser(msg);
                    break;

                default:
                    Logger.LogError($"[BrowserPlugin.AdsWriteInd] Group:\"{msg.indexGroup:X}\" " + $"ERROR IndexOffset \"{msg.indexOffset:X}\" unsupported!");
                    this.adsError = AdsErrorCode.DeviceInvalidGroup;
                    break;
            }

            // The result is emitted only when the message asks for an answer; otherwise adsError
            // just stays set on the instance.
            if (msg.MustSendAnswerToPLC)
            {
                this.EmitWriteResult(msg, this.adsError);
            }
        }

        private void HandleHideBrowser()
        {
            Trace.WriteLine("command:\t --- try hide browser window -- ");

            // StopDialog returns false only when an exception escapes its outer try block.
            if (!this.StopDialog())
            {
                this.adsError = AdsErrorCode.DeviceError;
            }
        }

        private void HandleShowBrowser(MessageBuffer msg)
        {
            Trace.WriteLine("command:\t --- try display browser window -- ");

            StShowBrowserWindowEx functionParameter;
            try
            {
                functionParameter = GetCalledFunctionParameter(msg, msg.indexOffset);
                // A default structure is treated as a failed conversion and answered with
                // DeviceInvalidData.
                if (functionParameter.IsDefault())
                {
                    throw new InvalidDataException("The conversion of the supplied parameters was not successful!");
                }
            }
            catch (Exception exc)
            {
                Logger.LogError("[BrowserPlugin.Show/HideWindow] DATA-Error:" + exc.Message);
                this.adsError = AdsErrorCode.DeviceInvalidData;
                return;
            }

            try
            {
                // The viewer is expected in the x86 subfolder of the plugins folder.
                var path = Path.Combine(Program.PluginsFolder, "x86", BrowserProcessName);
                var _process = new Process
                {
                    StartInfo = new ProcessStartInfo(path)
                    {
                        Arguments = $"-Url {QuoteArgument(functionParameter.URL.Trim0())} -Location {functionParameter.XPos},{functionParameter.YPos} " +
                                $"-Width {functionParameter.Width} -Height {functionParameter.Height} " +
                                $"-Zoom:{functionParameter.ShowZoomButtons} -ZoomLevel {functionParameter.ZoomLevel}",
                        UseShellExecute = false,
                    },
                };
                if (_process.Start())
                {
                    // Remembering the id lets a later hide kill exactly this process; a second
                    // show replaces the stored id.
                    this.ProcessIdOfWindow = _process.Id;
                    Logger.LogExtendedDebug("[BrowserPlugin.StartDialog] Process started with pid:" + this.ProcessIdOfWindow);
                    this.adsError = AdsErrorCode.NoError;
                }
                else
                {
                    this.adsError = AdsErrorCode.DeviceError;
                }
            }
            catch (Exception exc)
            {
                Logger.LogError("[BrowserPlugin.Show/HideWindow] Exception:" + exc.Message);
                // Start failures, such as a missing executable, are reported as DeviceInvalidData
                // as well.
                this.adsError = AdsErrorCode.DeviceInvalidData;
            }
        }

        /// <summary>
        /// Quotes one argument by the Windows command-line rules: backslashes before a quote are
        /// doubled plus one to escape it, trailing backslashes are doubled before the closing
        /// quote, others stay literal; a\"b becomes "a\\\"b" and null becomes "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var builder = new StringBuilder("\"");
            var backslashes = 0;
            foreach (var c in value ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (c == '"')
                {
                    builder.Append('\\', (backslashes * 2) + 1);
                }
                else
                {
                    builder.Append('\\', backslashes);
                }

                builder.Append(c);
                backslashes = 0;
            }

            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }

        private static StShowBrowserWindowEx GetCalledFunctionParameter(MessageBuffer msg, uint msgIndexOffset)
        {
            if (msgIndexOffset == IndexOffsetShow)
            {
                // Offset 1 data is read as the basic structure and widened with
                // ToExtendedStructure.
                var showBrowserWindow = msg.data.ToStructureVerifyPackMode<StShowBrowserWindow>();
                return showBrowserWindow.ToExtendedStructure();
            }

            if (msgIndexOffset == IndexOffsetShowEx)
            {
                return msg.data.ToStructureVerifyPackMode<StShowBrowserWindowEx>();
            }

            // Other offsets give a default structure, which HandleShowBrowser rejects.
            return default;
        }

        #region Overrides of ADSDevice

        public override void ThreadFuncAdsRead(MessageBuffer msg)
        {
            this.EmitReadResult(msg, AdsErrorCode.DeviceIncompatible);
        }

        public override void ThreadFuncAdsReadWrite(MessageBuffer msg)
        {
            this.EmitReadWriteResult(msg, AdsErrorCode.DeviceIncompatible);
        }

        #endregion Overrides of ADSDevice

        private bool StopDialog()
        {
            try
            {
                Process[] processes;
                // With a known id only that process is killed and the id cleared; if it no longer
                // exists, the exception is logged, the id kept, and the call still succeeds.
                if (this.ProcessIdOfWindow > 0)
                {
                    try
                    {
                        var process = Process.GetProcessById(this.ProcessIdOfWindow);
                        Logger.LogExtendedDebug("[BrowserPlugin.StopDialog] Killing instance with pid:" + this.ProcessIdOfWindow);
                        process.Kill();
                        this.ProcessIdOfWindow = 0;
                    }
                    catch (Exception)
                    {
                        Logger.LogDebug("[BrowserPlugin.StopDialog] No instance exists with pid:" + this.ProcessIdOfWindow);
                    }
                }
                else
                {
                    // Without a known id, every process with the viewer's name is killed,
                    // including ones this instance did not start.
                    processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(BrowserProcessName));
                    if (processes.Any())
                    {
                        Logger.LogDebug("[BrowserPlugin.StopDialog] Killing instance with pid:" + processes.First().Id);
                        processes.ForAll(x => x.Kill());
                    }

                    // During Dispose the no-window message is suppressed.
                    if (!this.IsDisposing)
                    {
                        Logger.LogDebug("[BrowserPlugin.StopDialog] No Window to close...:");
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError("[BrowserPlugin.StopDialog]" + ex.Message);
            }

            return false;
        }

        #region IDisposable Support

        private bool Disposed; // To detect redundant calls
        private bool IsDisposing;

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Repeated calls return early, so StopDialog runs at most once per instance.
            if (this.Disposed)
            {
                return;
            }

            // Set before StopDialog so that its log message stays quiet during disposal.
            this.IsDisposing = disposing;
            if (disposing)
            {
                this.StopDialog();
            }

            this.Disposed = true;

            // Call base class implementation.
            base.Dispose(disposing);
        }

        #endregion IDisposable Support
    }
}
