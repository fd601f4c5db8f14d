using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Norlerex.Common;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Utilities;
using Norlerex.IPCLib;

using Norlerex.UI.Language;
using TwinCAT.Ads;
using Logger = Norlerex.DCON.Server.Logger;
using AdsErrorCode = Norlerex.DCON.Server.AdsErrorCode;

namespace Norlerex.ADS.PFCI {
	[Guid("05B0990C-E05C-4759-A207-5E145E57E5CC")]
	[LicenseProvider(typeof(Common.NorlerexLProv))]

	public class PFCi100 : ADSDevice {
		private static string PluginApplicationPath {
			get { return Path.Combine(Tools.ApplicationPath, "Plugins"); }
		}
		readonly AutoResetEvent _areWaitDelete = new AutoResetEvent(false);
		private IPCQueue _ipc = null;

		protected PFCi100() {
		}

		void Init() {
			OrderInfo = new NorlerexInfo {
				OrderNumber = 136244,
				OfficialName = "TEXT_PFCi100_OfficialName_XP",
				ProductNr = 57
			};
			// The translation file is not loaded under unit tests.
			if (Common.UnitTest.UnitTestDetector.IsRunningFromUnitTest) return;
			LanguageSwitcher.AppendTranslationfile(@"translation.csv", ',', false);
		}
		/// <summary>
		/// 	Creates a new instance of a <see cref="PFCi100"/> object with the specified message buffer.
		/// </summary>
		/// <param name="msg">
		///		The 
		///
		/// 		<see cref="MessageBuffer"/>
		/// 		
		/// 	object to initialize the device with.
		/// </param>
		public PFCi100(MessageBuffer msg) : base(msg) {
			Init();
		}
		private bool IsDisposed;
		private bool DeleteIsPending;
		private bool CreateFailed;
		/// <summary>
		/// Only marked disposed once an IPC connection existed; after a delete has already cleared
		/// _ipc, later calls skip cleanup but still reach the base.
		/// </summary>
		protected override void Dispose(Boolean disposing) {
			if (IsDisposed) return;
			if (disposing) {
				if (_ipc != null) {
					Dispose_SendCloseMessage();
					//Unregister all events to avoid memory leaks
					_ipc.Recieved -= IpcMessageReceived;
					_ipc.ConnectionClosed -= IpcConnectionClosed;

					_ipc.CloseConnection();
					_ipc = null;
					IsDisposed = true;
				}
			}
			base.Dispose(disposing);
        }

		/// <summary>
		/// 	Gets the name of the device.
		/// </summary>
		/// <value>
		/// 	The name of the device.
		/// </value>
		public override string Name {
			get { return "PFCi100"; }
		}

		/// <summary>
		/// 	Gets the device type.
		/// </summary>
		/// <value>
		/// 	The type of the device ("FrontPanel", "Monitor", "Controller", ...)
		/// </value>
		public override string Type {
			get {
				// get the name of this type
				string typeName = GetType().ToString();
				// Returns the text after the last dot of the full type name, for example
				// "PFCi100".
				return typeName.Substring(typeName.LastIndexOf(".", StringComparison.Ordinal) + 1);
			}
		}

		#region Override ADS Read/Write Event Threads

		/// <summary>
		/// 	Thread-Function for the unhandled Add Write-Function
		/// </summary>
		/// <param name="msg">
		///		The <see cref="MessageBuffer"/> that contains all information about the message including indexGroup, indexOffset,
		/// 	and data written.
		/// </param>
		public override void ThreadFuncAdsWrite(MessageBuffer msg) {
			try {
				adsError = AdsErrorCode.NoError;
				// Only the low 12 bits pick the route; group 0 carries slot create and delete
				// commands, while any other value addresses a running slot and is forwarded
				// unchanged, including its high bits, to the window program.
				UInt32 idxGroup = msg.indexGroup & 0xFFF;
				if (idxGroup == 0) {
					HandleCreateOrDelete(msg);
				}
				else {
					var middata = new MessageDataWrite {
						aGroup = msg.indexGroup,
						aIndex = msg.indexOffset,
						data = msg.data,
						invokeId = msg.invokeId,
						netID = ((AmsAddress) msg.rAddr).NetId.ToString(),
						port = ((AmsAddress) msg.rAddr).Port
					};
					// if(group != 0) then slot number!
					_ipc.Send(middata, IPCQueue.SendTimeout);
				}
			} catch (Exception exc) {
				Logger.LogError("[PFCi100.ThreadFuncAdsWrite] Error:" + exc.Message);
				adsError = AdsErrorCode.ClientError;
			}
		}

		private int ProcessIdOfWindow;

		private void HandleCreateOrDelete(MessageBuffer msg) {

			switch (msg.indexOffset) {
				case 2:
				{
					HandleDeleteMessage(msg);
					// Gives the window program 250 ms after the close handshake to exit on its own
					// before it is killed; any error from the lookup or kill, such as the process
					// already being gone, is ignored.
					Thread.Sleep(250);
					try {
						var process = Process.GetProcessById(ProcessIdOfWindow);
						process?.Kill();
					}
					catch {
					}
					// The delete write is answered here with the current adsError, since the IPC
					// connection is already closed and no result can arrive from the window
					// program.
					EmitWriteResult(msg, adsError);
					break;
				}
				case 3:
				{
					HandleCreateDevice(msg);
					break;
				}
			}
		}

		private void HandleCreateDevice(MessageBuffer msg) {
			var slot = msg.indexGroup.GetSlot();
			// The IPC queue is keyed by the slot number, and the same number is passed as the
			// program's argument, so both ends find the same queue; the slot must fit in UInt16 or
			// Convert throws OverflowException.
			_ipc = new IPCQueue(Convert.ToUInt16(slot), true);
			_ipc.Recieved += IpcMessageReceived;
			_ipc.ConnectionClosed += IpcConnectionClosed;
			var applicationPath = Path.Combine(PluginApplicationPath, "Norlerex.PFCIWindow.XP.exe");
			var process = new Process {
				StartInfo = new ProcessStartInfo {
					FileName = applicationPath,
					Arguments = slot.ToString(CultureInfo.CurrentCulture)
				}
			};
			var result = process.Start();

			if (result) {
				// Kept so the delete path can kill the program if it does not exit by itself.
				ProcessIdOfWindow = process.Id;
				// Polls every 100 ms until the IPC client connects. If the started process has
				// already exited, GetProcessById throws (Mono still finds an ended child, so HasExited
				// is checked too) and creation is reported as failed instead of looping forever.
				do {
					Thread.Sleep(100);
					try {
						if (Process.GetProcessById(process.Id).HasExited) throw new InvalidOperationException();
					}
					catch {
						Logger.LogError("[PfCi100.CreateDevice] Error Creating Executable.");
						RaiseDeviceCreateFailure(slot, msg);
						return;
					}
				} while (!_ipc.IsConnected);
				DebugLogger.LogToFile("PFCi: IPC-Client connected!");

				// send the write command 
				var mdata = new MessageDataWrite {
					aGroup = msg.indexGroup,
					aIndex = msg.indexOffset,
					data = msg.data,
					invokeId = msg.invokeId,
					netID = ((AmsAddress) msg.rAddr).NetId.ToString(),
					port = ((AmsAddress) msg.rAddr).Port
				};
				// if(group != 0) then slot number!
				_ipc.Send(mdata, new TimeSpan(0, 0, 15));
			} else {
				RaiseDeviceCreateFailure(slot, msg);
			}
		}

		private void HandleDeleteMessage(MessageBuffer msg) {
			_areWaitDelete.Reset();
			DeleteIsPending = true;
			// When the window program is not connected, no handshake is attempted and the
			// connection is torn down at once.
			if (_ipc.IsConnected) {
				var mdata = new MessageDataWrite {
					aGroup = msg.indexGroup,
					aIndex = msg.indexOffset,
					data = msg.data,
					invokeId = msg.invokeId,
					netID = (msg.rAddr != null) ? ((AmsAddress) msg.rAddr).NetId.ToString() : string.Empty,
					port = ((AmsAddress) msg.rAddr)?.Port ?? 0
				};
				_ipc.Send(mdata, IPCQueue.SendTimeout);
				// Blocks without a timeout until IpcMessageReceived sees "<END_APP>" while
				// DeleteIsPending is set; if the window program never answers, this call never
				// returns. The delete after a create failure runs on the IPC read thread itself,
				// which would read that echo, so it does not wait.
				if (!CreateFailed) _areWaitDelete.WaitOne();
			}
			//Unregister all events to avoid memory leaks
			_ipc.Recieved -= IpcMessageReceived;
			_ipc.ConnectionClosed -= IpcConnectionClosed;
			_ipc.CloseConnection();
			_ipc = null;
		}

		void Dispose_SendCloseMessage() {
			_areWaitDelete.Reset();
			DeleteIsPending = true;
			if (_ipc == null)
				return;
			if (!_ipc.IsConnected)
				return;

			var mdata = new MessageDataCustomMessage {
				data = IPCCommands.Cmd_EndApplication.toByteArray(),
			};
			_ipc.Send(mdata, IPCQueue.SendTimeout);
			// Waits with no timeout for the window program to echo "<END_APP>"; the reset above
			// clears any stale signal so an earlier echo cannot release this wait early.
			_areWaitDelete.WaitOne();

		}
		/// <summary>
		/// 	Event emitted if the IPC connection has been closed.
		/// </summary>
		static void IpcConnectionClosed() {
			Logger.LogError("PFCi100->ipc_ConnectionClosed.");
		}

        void IpcMessageReceived(Object data) {

			if(data == null) {
				Logger.LogError("[PFCi100.IPC_Received] Invalid Data received. Data is null.");
				return;
			}

			// Each result type is turned back into a MessageBuffer so the reply reaches the
			// original requester through the matching invokeId and address.
			if(data is MessageDataWriteResult) {
				var mdata = (MessageDataWriteResult)data;
				var msg = new MessageBuffer {
                    invokeId = mdata.invokeId,
                    rAddr = new AmsAddress(mdata.netID, mdata.port)
                };
                EmitWriteResult(msg, (AdsErrorCode)mdata.adsError);
			} else if(data is MessageDataReadResult) {
				var mdata = (MessageDataReadResult)data;
				var msg = new MessageBuffer {
					invokeId = mdata.invokeId,
					data = mdata.data,
					rAddr = new AmsAddress(mdata.netID, mdata.port)
				};
                EmitReadResult(msg, (AdsErrorCode)mdata.adsError);
			} else if(data is MessageDataReadWriteResult) {
				var mdata = (MessageDataReadWriteResult)data;
				var msg = new MessageBuffer {
					invokeId = mdata.invokeId,
					data = mdata.data,
					rAddr = new AmsAddress(mdata.netID, mdata.port)
				};
				EmitReadWriteResult(msg, (AdsErrorCode)mdata.adsError);
			} else if (data is MessageDataLogMessage)
            {
                var mdata = (MessageDataLogMessage)data;
                FormFunctions.LoggerItemAdd(mdata.Message);
            }
            else if (data is MessageDataLogMessageEx)
            {
                var mdata = (MessageDataLogMessageEx)data;
                FormFunctions.LoggerItemAddEx(mdata.Message, (LogMessageType)mdata.type);
            }
			else if(data is MessageDataDeviceCreateFailure) {
				var mdata = (MessageDataDeviceCreateFailure)data;
				var msg = new MessageBuffer {
					rAddr = AmsAddress.Parse(mdata.netID), slot = mdata.slot, data = mdata.data,
					indexGroup = mdata.aGroup, indexOffset = mdata.aIndex, invokeId = mdata.invokeId
				};
				CreateFailed = true;
				RaiseDeviceCreateFailure(mdata.slot, msg);
			}else if (data is MessageDataCustomMessage) {
				var mdata = (MessageDataCustomMessage)data;
				var strmessage = mdata.data.BarraytoS();
				// Only the close echo is handled; any other custom message is ignored.
				if (strmessage != IPCCommands.Cmd_EndApplication)
					return;
				if (DeleteIsPending)
					_areWaitDelete.Set();
			}
		}

		/// <summary>
		/// 	Thread-Function for the unhandled ADS Read-Function
		/// </summary>
		/// <param name="msg">
		///		The <see cref="MessageBuffer"/> that indicate what to do read, and stores any data read to the buffer.
		/// </param>
		public override void ThreadFuncAdsRead(MessageBuffer msg) {

			var middata = new MessageDataRead {
				netID = ((AmsAddress)msg.rAddr).NetId.ToString(),
				port = ((AmsAddress)msg.rAddr).Port,
				invokeId = msg.invokeId,
				aGroup = msg.indexGroup,
				aIndex = msg.indexOffset,
				cbLength = msg.cbLength
			};
			// Read and readwrite requests are forwarded only; the answer is emitted when the
			// matching result message arrives.
			_ipc.Send(middata, IPCQueue.SendTimeout);
		}

		/// <summary>
		/// 	Thread-Function for the unhandled ADS ReadWrite-Function
		/// </summary>
		/// <param name="msg">
		/// 	The <see cref="MessageBuffer"/> that controls the operation.  Use this to determine what needs to be done.
		/// </param>
		public override void ThreadFuncAdsReadWrite(MessageBuffer msg) {

			var middata = new MessageDataReadWrite {
				netID = ((AmsAddress)msg.rAddr).NetId.ToString(),
				port = ((AmsAddress)msg.rAddr).Port,
				invokeId = msg.invokeId,
				aGroup = msg.indexGroup,
				aIndex = msg.indexOffset,
				cbLengthRead = msg.cbReadLength,
				cbLengthWrite = msg.cbWriteLength,
				data = msg.data
			};
			_ipc.Send(middata, IPCQueue.SendTimeout);
		}
		#endregion
	}
}
