using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.IO.Ports;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norlerex.Common;
using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.DCON.Common.Licence.Infrastructure;
using Norlerex.DCON.Server.Gui;
using Norlerex.DCON.Server.Infrastructure;
using Norlerex.DCON.Server.LocalPlugins;
using Norlerex.DCON.Server.Utilities;
using Norlerex.Licence.Core;
using Norlerex.License.Core.Excel;
using TwinCAT.Ads;
using TwinCAT.Ads.Server;
using Application = System.Windows.Forms.Application;
using Timer = System.Threading.Timer;
using static Norlerex.Common.ByteFunctions;
using static Norlerex.Common.EventHanderRemover;

namespace Norlerex.DCON.Server
{
    public sealed partial class AdsServer : TcAdsServer, IDisposable, IADSServer
    {
        #region PrivateData

        private bool m_isDisposed;
        private const string LocalhostIp = "127.0.0.1";

        internal Dictionary<string, Infrastructure.PluginInfo> Plugins
        {
            get
            {
                return LoadedPlugins;
            }
        }

        public event OnChangeNotification OnChangeNotificationEvent;

        public ConcurrentDictionary<uint, ADSDevice> GetDevices()
        {
            return Devices;
        }

        private AdsState _localAdsState = AdsState.Run;
        private ushort _localDeviceState;
        
        private readonly Dictionary<uint, NotificationRequestEntry> _notificationTable = new Dictionary<uint, NotificationRequestEntry>();
        private readonly Dictionary<uint, Timer> _notificationTimerTable = new Dictionary<uint, Timer>();
        private uint _currentNotificationHandle = 0;


        /// <summary> The loaded plug ins. </summary>
        private readonly Dictionary<string, PluginInfo> LoadedPlugins = new Dictionary<string, PluginInfo>();
        internal const int MAX_DEVICE_COUNT = 16;

        /// <summary> The devices. </summary>
        private ConcurrentDictionary<uint, ADSDevice> Devices { get; set; } =
            new ConcurrentDictionary<uint, ADSDevice>(MAX_DEVICE_COUNT, MAX_DEVICE_COUNT);

        public static readonly object LockObjWrite = new object();
        public static readonly object LockObjRead = new object();
        public static readonly object LockObjReadWrite = new object();

        private readonly ConcurrentQueue<MessageBuffer> GepufferteAdsReadInd = new ConcurrentQueue<MessageBuffer>();
        private bool _readDraining;
        private readonly ConcurrentQueue<MessageBuffer> GepufferteAdsWriteInd = new ConcurrentQueue<MessageBuffer>();
        private bool _writeDraining;
        private readonly ConcurrentQueue<MessageBuffer> GepufferteAdsReadWriteInd = new ConcurrentQueue<MessageBuffer>();
        private bool _readWriteDraining;
        internal Dictionary<uint, DeviceInformation> DeviceInfos = new Dictionary<uint, DeviceInformation>(MAX_DEVICE_COUNT);

        #endregion

        #region SlotAllocation

        internal Dictionary<uint, uint> SlotAllocationCount =
            new Dictionary<uint, uint>(MAX_DEVICE_COUNT);

        internal event EventHandler SlotAllocationChanged;

        #endregion

        internal List<uint> SpecialDevicesSlots = new List<uint>();

        #region Constructors

        public AdsServer(ushort port, string portName, Form gui) : base(port, portName)
        {
            try
            {
                AdsServerException += AdsHttpServer_AdsServerException;
                ServerFunctions.Server = this;
                LoadPlugins();
            }
            catch (Exception e)
            {
                Logger.LogError("AdsServer(port, portName, gui)->" + e.Message);
            }
        }

        public AdsServer(ushort port, string portName) : base(port, portName)
        {
            try
            {
                AdsServerException += AdsHttpServer_AdsServerException;
                ServerFunctions.Server = this;
                LoadPlugins();
            }
            catch (Exception e)
            {
                Logger.LogError("AdsServer(port, portName)->" + e.Message);
            }
        }

        public AdsServer(string portName, Form gui) : base(portName)
        {
            try
            {
                AdsServerException += AdsHttpServer_AdsServerException;
                ServerFunctions.Server = this;
                LoadPlugins();
            }
            catch (Exception e)
            {
                Logger.LogError("AdsServer(portName, gui)->" + e.Message);
            }
        }

        #endregion
        
        #region DisposePattern

        ~AdsServer()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (m_isDisposed)
            {
                return;
            }

            try
            {
                if (IsConnected) Disconnect();

                if (disposing)
                {
                    // Devices are deleted on the thread pool and the wait is limited to 2 s, so a
                    // device that hangs cannot block Dispose; after a timeout the dictionary may
                    // still be in use.
                    Task.Run(DeleteAllDevices).ContinueWith((t, state) =>
                    {
                        Devices.Clear();
                        Devices = null;
                    }, null, TaskScheduler.Default).Wait(2000);
                    
                    LoadedPlugins.Clear();
                    Plugins.Clear();
                    SpecialDevicesSlots.Clear();
                    SlotAllocationCount.Clear();
                    DeviceInfos.Clear();
                    SlotAllocationChanged?.Invoke(this, EventArgs.Empty);
                    Logger.LogInformation("All Devices have been deleted.");

                    if (IsConnected) Disconnect();
                }
            }
            catch (Exception e)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    MessageBox.Show("[AdsServer.Dispose(bool)] Exception: " + e.Message);
            }

            base.Dispose(disposing);
            m_isDisposed = true;
        }

        
        private void DeleteAllDevices()
        {
            Parallel.ForEach(Devices, (kvp, loopState, res) =>
            {
                var device = kvp.Value;
                if (device == null) return;
                
                var slot = kvp.Key;
                Logger.LogDebug($"Dispose Device '{device.Name}'@Slot:{slot}");

                // Only special devices get DeleteDevice before Dispose, the same order that
                // DeleteDevice(msg, autoDelete) uses.
                if (SpecialDevicesSlots.Contains(slot))
                {
                    Logger.LogDebug($"Calling 'DeleteDevice' on special Device '{device.Name}'@Slot:{slot}");
                    device.DeleteDevice();
                    device.Dispose();
                }
                else
                {
                    device.Dispose();
                }
            });
        }
        #endregion

        #region EventHandler

        // ReSharper disable once InconsistentNaming
        private static void AdsHttpServer_AdsServerException(TcAdsServerExEventArgs e)
        {
            Logger.LogError("[AdsServerException] " + e.Message);
            Logger.LogError(e.Exception.StackTrace);
            Application.DoEvents();
        }

        #endregion

        #region monkey shit
        public void LoadPlugins()
        {
            // plugins
            try
            {
                Logger.LogDebug("loading Plugins from '" + Program.PluginsFolder + "'");
                var plugins = PluginLoader.LoadPlugins(Program.PluginsFolder);
                
                // internPlugins
                LoadInternalPlugins();
                
                // external Plugins
                if (plugins != null)
                {
                    foreach (var plugin in plugins)
                    {
                        var key = plugin.Name;
                        // Internal plugins are loaded first, so an external plugin with the same
                        // name is ignored.
                        if (!LoadedPlugins.ContainsKey(key))
                            LoadedPlugins.Add(key, plugin);
                    }
                }
                else
                {
                    Logger.LogWarning("No Plugins were loaded from '"+Program.PluginsFolder+"'");
                }
                
                
                Logger.LogSuccess($"Successfully loaded {LoadedPlugins.Count} Plugins.");
            }
            catch (Exception e)
            {
                Logger.LogError("LoadPlugins->" + e.Message);
            }

            // local device
            try
            {
                // Slot 0 is kept for the local device; if it already exists, the local device is
                // not created again.
                if (Devices.ContainsKey(0)) return;

                // The memory growth while the local device is built becomes its Memory value; it
                // is only an estimate because other threads allocate too.
                var firstMem = GC.GetTotalMemory(true); // measure
                
                
                IFileSystem localFileSystem = new System.IO.Abstractions.FileSystem();
                IHttpClient localHttpClient = new DefaultHttpClient(new HttpClient());
                Local_Device = new LocalDevice(localFileSystem, localHttpClient);
                
                var local_Device = Local_Device;
                local_Device._EmitReadResult += ServerFunctions.EmitReadResult;
                local_Device._EmitReadWriteResult += ServerFunctions.EmitReadWriteResult;
                local_Device._EmitWriteResult += ServerFunctions.EmitWriteResult;
                local_Device._LoggerNotification += Norlerex.FormFunctions.LoggerItemAdd;
                local_Device.DeviceCreateFailure += OnDeviceCreateFailure;

                var memSum =
                    GC.GetTotalMemory(false) - firstMem; // snapshot

                Devices.TryAdd(0, local_Device); // idx 0 is the special local device, it is not on the servers network
                IncrementSlotAllocationCount(0);

                var defDevInfo = new DeviceInformation(LocalhostIp.toByteArray())
                {
                    Memory = memSum
                };
                DeviceInfos.Add(0, defDevInfo);
                Logger.LogDebug($"Successfully created '{local_Device.Name}' @Slot:0");
            }
            catch (Exception e)
            {
                Logger.LogError("[LoadPlugins->createLocalDevice] " + e.Message);
            }
        }

        private void LoadInternalPlugins()
        {
            // The handler is attached only while this assembly is searched, so plugins found by
            // other searches are not added here.
            PluginLoader.PluginFound += PluginLoader_LocalPluginFound;
            PluginLoader.FindPluginType(typeof(AdsServer).Assembly);
            PluginLoader.PluginFound -= PluginLoader_LocalPluginFound;
        }

        private void PluginLoader_LocalPluginFound(PluginInfo plugin)
        {
            if (!LoadedPlugins.ContainsKey(plugin.Name))
                LoadedPlugins.Add(plugin.Name, plugin);
        }
        #endregion

        /// <summary>Gets or sets the local device.</summary>
        public LocalPlugins.LocalDevice Local_Device { get; set; }

        #region TwinCat Implementation

        /// <summary>Adses the write ind.</summary>
        /// <param name="rAddr">The ip.</param>
        /// <param name="invokeId">The invoke identifier.</param>
        /// <param name="indexGroup">The index group.</param>
        /// <param name="indexOffset">The index offset.</param>
        /// <param name="cbLength">Length of the cb.</param>
        /// <param name="data">The data.</param>
        public override void AdsWriteInd(AmsAddress rAddr, uint invokeId, uint indexGroup, uint indexOffset,
            uint cbLength, byte[] data)
        {
            lock (AdsServer.LockObjWrite)
            {
                MessageBuffer msg = new MessageBuffer()
                {
                    rAddr = rAddr,
                    invokeId = invokeId,
                    indexGroup = indexGroup,
                    indexOffset = indexOffset,
                    cbLength = cbLength,
                    data = data,
                    slot = (indexGroup & 0xF000) / 0x1000
                };
                GepufferteAdsWriteInd.Enqueue(msg);
                // Only the caller that finds no drainer active goes on to drain the queue; later
                // callers return at once and leave their message for that drainer, so
                // writes are handled one at a time in arrival order.
                if (_writeDraining) return;
                _writeDraining = true;
            }

            // The drain loop runs outside the lock, so new requests can be enqueued while it
            // works; the drainer only leaves once it finds the queue empty under the lock.
            do
            {
                MessageBuffer msg;
                lock (AdsServer.LockObjWrite)
                {
                    if (!GepufferteAdsWriteInd.TryDequeue(out msg))
                    {
                        _writeDraining = false;
                        return;
                    }
                }
                try
                {
                    var adsError = AdsErrorCode.NoError;
                    var skipDeviceInformer = false;
                    var infoStr =
                        $"[AdsWriteInd] << id:{msg.invokeId} group:0x{msg.indexGroup:X5} IndexOffset:0x{msg.indexOffset:X}";

                    Logger.LogDebug(infoStr);
                    // A group whose low twelve bits are zero (for example 0x2000) addresses the
                    // slot itself rather than a device register, and is treated as a create or
                    // delete command for that slot.
                    if ((msg.indexGroup & 0x0FFF) == 0)
                    {
                        // Every path through HandleCreateAndDeleteDevice returns true, so a slot
                        // command is never also passed to a device's Write.
                        skipDeviceInformer = HandleCreateAndDeleteDevice(msg, ref adsError);
                    }

                    if (!skipDeviceInformer)
                    {
                        try
                        {
                            if (Devices.TryGetValue(msg.slot, out var dev))
                            {
                                dev.Write(msg);
                            }
                            else
                            {
                                throw new AccessViolationException(
                                    $"[AdsWriteInd] There is no device instance at Slot {msg.slot}!");
                            }
                        }
                        catch (Exception e)
                        {
                            adsError = AdsErrorCode.DeviceInvalidAccess;
                            Logger.LogError(
                                $"[AdsWriteInd] Group:0x{msg.indexGroup:X5}, IndexOffset:0x{msg.indexOffset:X}. Exception: {e.Message}");
                            Application.DoEvents();
                            // A device that throws or is missing still gets an answer with
                            // DeviceInvalidAccess, so the client is not left waiting for this
                            // invoke id.
                            ServerFunctions.EmitWriteResult(msg, adsError);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("[AdsServer.AdsWriteInd] " + e.Message);
                }
            } while (true);
        }
        /// <summary>
        /// Offset 1 creates a device, 3 creates a special device and 2 deletes one; any other
        /// offset is answered with DeviceServiceNotSupported.
        /// </summary>
        private bool HandleCreateAndDeleteDevice(MessageBuffer adsMessage, ref AdsErrorCode adsError)
        {
            bool skipDeviceInformer;

            switch (adsMessage.indexOffset)
            {
                case 1:
                    // Create and delete run on the thread pool so the write queue keeps draining;
                    // each of them sends its own answer to the client when done.
                    Task.Run(() =>
                    {
                        CreateDevice(adsMessage);
                    });
                    skipDeviceInformer = true;
                    break;
                case 3:
                    Task.Run(() =>
                    {
                        CreateSpecialDevice(adsMessage);
                    });
                    skipDeviceInformer = true;
                    break;
                case 2:
                    Task.Run(() =>
                    {
                        DeleteDevice(adsMessage);
                    });
                    skipDeviceInformer = true;
                    break;
                default:
                    adsError = AdsErrorCode.DeviceServiceNotSupported;
                    Logger.LogError($"[AdsWriteInd] Create failed. Idx:{adsMessage.slot})");
                    ServerFunctions.EmitWriteResult(adsMessage, adsError);
                    skipDeviceInformer = true;
                    break;
            }

            return skipDeviceInformer;
        }

        /// <summary> Attempts to get a plugin device from the given parameters. </summary>
        /// <param name="className">  Name of the class to get. </param>
        /// <param name="data">       The data to pass to the constructor as a parameter. </param>
        /// <returns>the ADS Device to add to the dictionary and list of devices</returns>
        public ADSDevice TryGetPluginDevice(string className, object data)
        {
            return ASTFactory.Get(LoadedPlugins, className, data);
        }

        /// <summary>
        /// Checks if the given device is protected by licence
        /// </summary>
        /// <param name="device"></param>
        /// <param name="adsError"></param>
        /// <returns></returns>
        public static ADSDevice LicenseCheck(ADSDevice device, ref AdsErrorCode adsError)
        {
            
            // A device without order information needs no licence and is returned unchanged; a
            // null device is also returned as is.
            if (device?.OrderInfo == null) return device;

            Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider.DefaultLicenceProvider licProvider = Program.DefaultLicenceProvider;
            // Product usage is recorded before the licence is checked, so a denied attempt is
            // still counted.
            licProvider.PropagateProductUsage(device.OrderInfo.OrderNumber);
            
            if (licProvider.IsAllowedToUseProductive(
                    device.OrderInfo.OrderNumber) == false)
            {
                // Returning null together with DeviceLicenseNotFound tells the caller that
                // creation must stop and which error to report.
                adsError = AdsErrorCode.DeviceLicenseNotFound;
                return null;
            }

            return device;
        }

        /// <summary>
        /// Counts how often each slot has been used since start; the count is only raised here and
        /// never lowered when a device is deleted.
        /// </summary>
        private void IncrementSlotAllocationCount(uint slot)
        {
            if (SlotAllocationCount.ContainsKey(slot))
                SlotAllocationCount[slot]++;
            else
                SlotAllocationCount.Add(slot, 1);

            SlotAllocationChanged?.Invoke(this, EventArgs.Empty);
        }
        internal void RefreshSlotAllocation()
        {
            SlotAllocationChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Deletes the device.</summary>
        /// <param name="msg">The MSG.</param>
        private void DeleteDevice(MessageBuffer msg)
        {
            DeleteDevice(msg, false);
        }

        /// <summary>Deletes the device.</summary>
        /// <param name="msg">The MSG.</param>
        private void DeleteDevice(MessageBuffer msg, bool autoDelete)
        {
            try
            {
                var sendAnswer = true;

                if (Devices.TryGetValue(msg.slot, out var device) && device != null)
                {
                    // A special device receives the delete message synchronously and answers the
                    // client itself, so the server's own answer is suppressed for it.
                    if (SpecialDevicesSlots.Contains(msg.slot))
                    {
                        sendAnswer = false;
                        device.Write_Synchronous(msg);
                        SpecialDevicesSlots.Remove(msg.slot);
                    }

                    // Handlers are detached before Dispose so a late result from the device cannot
                    // reach the server or the log after the slot is freed.
                    device._EmitReadResult -= ServerFunctions.EmitReadResult;
                    device._EmitReadWriteResult -= ServerFunctions.EmitReadWriteResult;
                    device._EmitWriteResult -= ServerFunctions.EmitWriteResult;
                    device._LoggerNotification -= Norlerex.FormFunctions.LoggerItemAdd;
                    device._LoggerNotificationEx -= Norlerex.FormFunctions.LoggerItemAddEx;
                    device.DeviceCreateFailure -= OnDeviceCreateFailure;

                    var type = device.Type;
                    device.Dispose();
                    if (!Devices.TryRemove(msg.slot, out device))
                        Logger.LogDebug("[Server.DeleteDevice] ERROR: Could not remove device from dictionary!");

                    DeviceInfos.Remove(msg.slot);
                    SlotAllocationChanged?.Invoke(this, EventArgs.Empty);

                    if (!autoDelete)
                        Logger.LogSuccess(
                            $"Device deleted. Slot:{msg.slot} ({type})");
                    else
                        Logger.LogInformation(
                            $"Device automatically deleted after create failure. Slot:{msg.slot} ({type})");
                }

                // Deleting an empty slot still answers NoError, so a repeated delete counts as
                // done.
                if (sendAnswer && !autoDelete)
                    ServerFunctions.EmitWriteResult(msg, AdsErrorCode.NoError);
            }
            catch (Exception e)
            {
                Logger.LogError("[Server.DeleteDevice] Exception:" + e.Message);
            }
        }

        /// <summary>Creates the device.</summary>
        /// <param name="msg">The MSG.</param>
        private void CreateDevice(MessageBuffer msg)
        {
            CreateDevice(msg, true);
        }

        /// <summary>   
        /// Determines whether [is credential required and password or username are missing].
        /// </summary>
        /// <param name="msg">              The MSG.</param>
        /// <param name="device">           The device.</param>
        /// <param name="adsErrorCode">     [out] The ADS error code.</param>
        ///
        /// <returns>   True if it succeeds, false if it fails.</returns>
        private static bool CredentialsAreMissing(MessageBuffer msg, ADSDevice device, out AdsErrorCode adsErrorCode)
        {
            var connectionInfo = new ConnectionInfo(msg.data);
            if (device.IsCredentialRequired)
            {
                // The user name must not be blank and the password must have at least one
                // character.
                if (string.IsNullOrWhiteSpace(connectionInfo.Username) || connectionInfo.Password.Length == 0)
                {
                    adsErrorCode = AdsErrorCode.DeviceNotInitialized;
                    Logger.LogError(
                        $"Create Device failed. Valid credentials are required for this device" +
                        $" {device.Name} (Format=IP[:Port];user;pw)! Slot:{msg.slot}");
                    ServerFunctions.EmitWriteResult(msg, adsErrorCode);
                    return true;
                }
            }

            adsErrorCode = AdsErrorCode.NoError;
            return false;
        }

        /// <summary>   
        /// Masks out password from creation data and replaces password with (***).
        /// </summary>
        /// <param name="msg">  The MSG.</param>
        ///
        /// <returns>   A string.</returns>
        private static string MaskOutPasswordFromCreationData(MessageBuffer msg)
        {
            var creationData = System.Text.Encoding.UTF8.GetString(msg.data, 0, msg.data.Length).Trim0();
            // Data without ';' holds no password field and is returned as it is.
            if (!creationData.Contains(";")) return creationData;
            var index = creationData.LastIndexOf(";", StringComparison.InvariantCultureIgnoreCase);

            return creationData.Substring(0, index) + ";***";
        }

        internal void OnDeviceCreateFailure(MessageBuffer msg, uint slot)
        {
            // Does nothing if the slot is already empty, so a second failure report for the same
            // slot sends no second answer.
            if (!Devices.TryGetValue(slot, out var device)) return;

            // Removing the write-result handlers first stops the failing device from sending its
            // own answer next to the one sent below.
            device.ClearEventInvocations("_EmitWriteResult");

            msg.indexGroup = 0;
            var indexOffset = msg.indexOffset;
            // The message is turned into a slot delete (group 0, offset 2) just for DeleteDevice,
            // then the original offset is put back so the failure answer matches the client's
            // request.
            msg.indexOffset = 2;
            DeleteDevice(msg, true);
            msg.indexOffset = indexOffset;
            ServerFunctions.EmitWriteResult(msg, AdsErrorCode.DeviceNotInitialized);
        }


        /// <summary>   
        /// Read this message from ADS Server. </summary>
        ///
        /// <param name="rAddr">        The address of the AMS host where request came from. </param>
        /// <param name="invokeId">     The invoke identifier for recognizing asynchronous requests. </param>
        /// <param name="indexGroup">   Group number of the ADS service. </param>
        /// <param name="indexOffset">  Offset of the ADS service. </param>
        /// <param name="cbLength">     The length of the data to read. </param>
        public override void AdsReadInd(AmsAddress rAddr, uint invokeId, uint indexGroup, uint indexOffset, uint cbLength)
        {
            lock (LockObjRead)
            {
                MessageBuffer msg = new MessageBuffer()
                {
                    rAddr = rAddr,
                    invokeId = invokeId,
                    indexGroup = indexGroup,
                    indexOffset = indexOffset,
                    cbLength = cbLength,
                    data = null,
                    slot = (indexGroup & 0xF000) / 0x1000
                };
                GepufferteAdsReadInd.Enqueue(msg);
                if (_readDraining) return;
                _readDraining = true;
            }

            do
            {
                MessageBuffer msg;
                lock (LockObjRead)
                {
                    if (!GepufferteAdsReadInd.TryDequeue(out msg))
                    {
                        _readDraining = false;
                        return;
                    }
                }
                try
                {
                    var skipDeviceReader = false;
                    // Group 0x10000 requests are only logged when ShowMouseMessages is set; all
                    // other groups are always logged.
                    if (msg.indexGroup == LocalDeviceKnownOffsets.GroupOffset_Read_Mouse && FormFunctions.ShowMouseMessages ||
                        msg.indexGroup != LocalDeviceKnownOffsets.GroupOffset_Read_Mouse)
                    {
                        var infoStr =
                            $"[AdsReadInd] << id:{msg.invokeId} group:0x{msg.indexGroup:X5} IndexOffset:0x{msg.indexOffset:X}";

                        Logger.LogDebug(infoStr);
                    }

                    if (!skipDeviceReader)
                    {
                        try
                        {
                            if (Devices.TryGetValue(msg.slot, out var device))
                            {
                                device.Read(msg);
                            }
                            else
                            {
                                throw new AccessViolationException("Device not found!");
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.LogError($"Read Error @Group:0x{msg.indexGroup:X5} Offset:0x{msg.indexOffset:X}:"+e.Message);
                            ServerFunctions.EmitReadResult(msg, AdsErrorCode.DeviceInvalidAccess);
                        }
                        
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("[AdsReadInd] Exception:" + e.Message);
                    Logger.LogError("[AdsReadInd] Stacktrace:" + e.StackTrace);
                }
            } while (true);
        }

        /// <summary>   
        /// Read-write this message from ADS Server. </summary>
        ///
        /// <param name="rAddr">            The address of the AMS host where request came from. </param>
        /// <param name="invokeId">         The invoke identifier for recognizing asynchronous requests. </param>
        /// <param name="indexGroup">       Group number of the ADS service. </param>
        /// <param name="indexOffset">      Offset of the ADS service. </param>
        /// <param name="cbReadLength">     Size of the read data. </param>
        /// <param name="cbWriteLength">    Length of the write data. </param>
        /// <param name="data">             The payload the client has sent to the server. </param>
        public override void AdsReadWriteInd(AmsAddress rAddr, uint invokeId, uint indexGroup, uint indexOffset,
            uint cbReadLength, uint cbWriteLength, byte[] data)
        {
            // Uses the same single-drainer queue scheme as AdsWriteInd, with its own lock and
            // queue, so reads, writes and read-writes are each kept in order but may run alongside
            // one another.
            lock (LockObjReadWrite)
            {
                MessageBuffer msg = new MessageBuffer()
                {
                    rAddr = rAddr,
                    invokeId = invokeId,
                    indexGroup = indexGroup,
                    indexOffset = indexOffset,
                    cbReadLength = cbReadLength,
                    cbWriteLength = cbWriteLength,
                    data = data,
                    slot = (indexGroup & 0xF000) / 0x1000
                };
                GepufferteAdsReadWriteInd.Enqueue(msg);
                if (_readWriteDraining) return;
                _readWriteDraining = true;
            }

            do
            {
                MessageBuffer msg;
                lock (LockObjReadWrite)
                {
                    if (!GepufferteAdsReadWriteInd.TryDequeue(out msg))
                    {
                        _readWriteDraining = false;
                        return;
                    }
                }
                try
                {
                    var infoStr =
                        $"[AdsReadWriteInd] << id:{msg.invokeId} group:0x{msg.indexGroup:X5} Offset:0x{msg.indexOffset:X}\t";

                    Logger.LogDebug(infoStr);
                    if (Devices.TryGetValue(msg.slot, out var device))
                    {
                        device.ReadWrite(msg);
                    }
                    else
                    {
                        Logger.LogError(
                            $"ReadWrite Error @ Group:0x{msg.indexGroup:X5} Offset:0x{msg.indexOffset:X}: Device not found!");
                        ServerFunctions.EmitReadWriteResult(msg, AdsErrorCode.DeviceInvalidAccess);
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("[AdsReadWriteInd] Exception:" + e.Message);
                    Logger.LogError("[AdsReadWriteInd] Stacktrace:" + e.StackTrace);
                }
            } while (true);
        }

        /// <summary>
        /// Write this message to ADS Server.
        /// </summary>
        /// <param name="msg"></param>
        public void Write(MessageBuffer msg)
        {
            Logger.LogDebug("[Server.Write] Calling server function from device...");
            // Goes through the same queue as a client request, so a device's own write waits
            // behind writes already pending.
            AdsWriteInd((AmsAddress) msg.rAddr, msg.invokeId, msg.indexGroup, msg.indexOffset, msg.cbLength, msg.data);
        }

        /// <summary>
        /// Read this message from ADS Server.
        /// </summary>
        /// <param name="msg"></param>
        public void Read(MessageBuffer msg)
        {
            Logger.LogDebug("[Server.Read] Calling server function from device...");
            AdsReadInd((AmsAddress) msg.rAddr, msg.invokeId, msg.indexGroup, msg.indexOffset, msg.cbLength);
        }

        /// <summary>
        /// Read-write this message from ADS Server.
        /// </summary>
        /// <param name="msg"></param>
        public void ReadWrite(MessageBuffer msg)
        {
            Logger.LogDebug("[Server.ReadWrite] Calling server function from device...");
            AdsReadWriteInd((AmsAddress) msg.rAddr, msg.invokeId, msg.indexGroup, msg.indexOffset,
                msg.cbReadLength, msg.cbWriteLength, msg.data);
        }

        #endregion

        #region ADSServerReadCallbacks

        /// <summary>   
        /// Handle a Read Device Info request of the ADS client.
        ///             ADS server returns the corresponding information. </summary>
        ///
        /// <param name="rAddr">    The address of the AMS host where request came from. </param>
        /// <param name="invokeId"> The invoke identifier for recognizing asynchronous requests. </param>
        public override void AdsReadDeviceInfoInd(AmsAddress rAddr, uint invokeId)
        {
            try
            {
                Logger.LogDebug("[Server.AdsReadDeviceInfoInd] << Received server Version request");
                Version version = this.GetType().Assembly.GetName().Version;
                AdsVersion adsVersion = new AdsVersion
                {
                    Version = (byte) version.Major,
                    Revision = (byte) version.Minor,
                    Build = ((version.Revision << 8) + version.Build)
                };
                Logger.LogDebug($"[AdsReadDeviceInfoRes] >> Version = {version}");
                AdsReadDeviceInfoRes(rAddr, invokeId, AdsErrorCode.NoError, "NORLEREX Connect", adsVersion);
            }
            catch (Exception e)
            {
                Logger.LogError("AdsReadDeviceInfoInd->" + e.Message);
            }
        }

        /// <summary>   
        /// Handle a Read ADS state of the ADS client.
        ///             ADS server sends the current states of the slot. </summary>
        ///
        /// <param name="rAddr">    The address of the AMS host where request came from. </param>
        /// <param name="invokeId"> The invoke identifier for recognizing asynchronous requests. </param>
        public override void AdsReadStateInd(AmsAddress rAddr, uint invokeId)
        {
            try
            {
                AdsReadStateRes(rAddr, invokeId, AdsErrorCode.NoError, _localAdsState, _localDeviceState);
            }
            catch (Exception e)
            {
                Logger.LogError("AdsReadStateInd->" + e.Message);
            }
        }

        /// <summary>   
        /// Handle a Write Control of the ADS client.
        ///             ADS server accepts new ADS state and new device state from the client and sets that states. </summary>
        ///
        /// <param name="rAddr">        The address of the AMS host where request came from. </param>
        /// <param name="invokeId">     The invoke identifier for recognizing asynchronous requests. </param>
        /// <param name="adsState">     State of the ads. </param>
        /// <param name="deviceState">  State of the device. </param>
        /// <param name="cbLength">     Length of the cb. </param>
        /// <param name="pDeviceData">  Information describing the p device. </param>
        public override void AdsWriteControlInd(AmsAddress rAddr, uint invokeId, AdsState adsState, ushort deviceState, uint cbLength, byte[] pDeviceData)
        {
            try
            {
                _localAdsState = adsState;
                _localDeviceState = deviceState;
                AdsWriteControlRes(rAddr, invokeId, AdsErrorCode.NoError);
            }
            catch (Exception e)
            {
                Logger.LogError("AdsWriteControlInd->" + e.Message);
            }
        }

        /// <summary>   
        /// Handle a Add Device Notification request of the ADS Client.
        ///             The Server will add the notification in its logic and create a timer when needed.
        ///             During the usual operation the Server emitting the Notifications is sent from that timer. </summary>
        ///
        /// <param name="rAddr">        The address of the AMS host where request came from. </param>
        /// <param name="invokeId">     The invoke identifier for recognizing asynchronous requests. </param>
        /// <param name="indexGroup">   Group number of the ADS service. </param>
        /// <param name="indexOffset">  Offset of the ADS service. </param>
        /// <param name="cbLength">     Length of the cb. </param>
        /// <param name="transMode">    The transmit mode. </param>
        /// <param name="maxDelay">     The maximum delay. </param>
        /// <param name="cycleTime">    The cycle time. </param>
        public override void AdsAddDeviceNotificationInd(AmsAddress rAddr, uint invokeId, uint indexGroup, uint indexOffset, uint cbLength, AdsTransMode transMode, uint maxDelay, uint cycleTime)
        {
            try
            {
                NotificationRequestEntry requestEntry = new NotificationRequestEntry(rAddr, indexGroup, indexOffset, cbLength, transMode, maxDelay, cycleTime);

                // Add throws on a duplicate handle; the error is logged and no answer is sent.
                // Handles start at 0 and go up by one for every successful request.
                this._notificationTable.Add(this._currentNotificationHandle, requestEntry);

                switch (transMode)
                {
                    case AdsTransMode.NoTrans:
                        break;
                    case AdsTransMode.ClientCycle:
                        break;
                    case AdsTransMode.ClientOnChange:
                        break;
                    case AdsTransMode.Cyclic:
                        // Both times are divided by 10000, which turns 100 ns units into
                        // milliseconds: a cycleTime of 1,000,000 gives a 100 ms period.
                        var timer = new Timer(SendNotificationCyclic, _currentNotificationHandle, maxDelay / 10000, cycleTime / 10000);
                        _notificationTimerTable.Add(_currentNotificationHandle, timer);
                        break;
                    case AdsTransMode.OnChange:
                        // The handler is hooked only once, however many OnChange requests arrive,
                        // so one InitiateEvent sends one notification.
                        if (OnChangeNotificationEvent == null)
                            OnChangeNotificationEvent += SendNotificationOnChange;
                        break;
                    case AdsTransMode.CyclicInContext:
                        break;
                    case AdsTransMode.OnChangeInContext:
                        break;
                    case AdsTransMode.Client1Req:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("transMode", transMode, null);
                }

                

                // The handle is increased only after the answer is sent, so the handle returned is
                // the one stored above.
                this.AdsAddDeviceNotificationRes(rAddr, invokeId, AdsErrorCode.NoError, _currentNotificationHandle++);
            }
            catch (Exception e)
            {
                Logger.LogError("AdsAddDeviceNotificationInd->" + e.Message);
            }
            
        }

        /// <summary>   
        /// Handle a Delete Device Notification request of the ADS Client.
        ///             The Server will remove the notification from its logic and if exists dispose the timer. </summary>
        ///
        /// <param name="rAddr">        The address of the AMS host where request came from. </param>
        /// <param name="invokeId">     The invoke identifier for recognizing asynchronous requests. </param>
        /// <param name="hNotification">Notification Handle. </param>
        public override void AdsDelDeviceNotificationInd(AmsAddress rAddr, uint invokeId, uint hNotification)
        {
            try
            {
                AdsErrorCode error = AdsErrorCode.NoError;

                if (this._notificationTable.ContainsKey(hNotification))
                {
                    // The timer is disposed but its entry stays in _notificationTimerTable, so
                    // that table only grows.
                    if (this._notificationTimerTable.ContainsKey(hNotification))
                        this._notificationTimerTable[hNotification].Dispose();

                    this._notificationTable.Remove(hNotification);
                }
                else
                {
                    error = AdsErrorCode.DeviceNotifyHandleInvalid;
                }

                this.AdsDelDeviceNotificationRes(rAddr, invokeId, error);
            }
            catch (Exception e)
            {
                Logger.LogError("AdsDelDeviceNotificationInd->" + e.Message);
            }
            
        }

        /// <summary>   
        /// Special override for the <see cref="AdsDeviceNotificationInd"/> message. </summary>
        ///
        /// <param name="rAddr">            The address of the AMS host where request came from. </param>
        /// <param name="invokeId">         The invoke identifier for recognizing asynchronous requests. </param>
        /// <param name="numStapHeaders">   The number of samples contained in the notification message. </param>
        /// <param name="stampHeaders">     The notification samples contained in the notification message. </param>
        public override void AdsDeviceNotificationInd(AmsAddress rAddr, uint invokeId, uint numStapHeaders, TcAdsStampHeader[] stampHeaders)
        {
            Logger.LogInformation("Received Device Notification Request");
        }

        /// <summary>   
        /// Emits a device notification. </summary>
        ///
        /// <param name="obj">  The timer notification handle identifier. </param>
        private void SendNotificationCyclic(object obj)
        {
            try
            {
                // Looks up the handle on every tick; after the request is deleted the lookup
                // throws and is only logged.
                uint notificationHandle = (uint) obj;
                NotificationRequestEntry requestEntry = _notificationTable[notificationHandle];
                uint indexGroup = requestEntry.IndexGroup;
                uint indexOffset = requestEntry.IndexOffset;

                // Only group 1, offset 1 produces a sample; timers for any other address tick
                // without sending anything.
                if (indexGroup == 1)
                {
                    if (indexOffset == 1)
                    {
                        TcAdsNotificationSample notification = new TcAdsNotificationSample(requestEntry.CbLength);
                        notification.SampleData = BitConverter.GetBytes(1234u);
                        notification.NotificationHandle = notificationHandle;
                        TcAdsStampHeader stamp = new TcAdsStampHeader(DateTime.Now.Ticks, 1);
                        stamp.NotificationSamples = new TcAdsNotificationSample[] {notification};

                        this.AdsDeviceNotificationReq(requestEntry.ReturnAddress, 0, 1, new TcAdsStampHeader[] {stamp});
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("sendNotificationCyclic->" + e.Message);
            }
        }

        /// <summary>   
        /// Sends a notification on change. </summary>
        ///
        /// <param name="sender">   Source for the event. </param>
        /// <param name="e">        Event information to send to registered event handlers. </param>
        private void SendNotificationOnChange(object sender, EventArgs e)
        {
            try
            {
                foreach (KeyValuePair<uint, NotificationRequestEntry> entry in _notificationTable)
                {
                    if (entry.Value.IndexGroup == 1 && entry.Value.IndexOffset == 1)
                    {
                        TcAdsNotificationSample notification = new TcAdsNotificationSample(entry.Value.CbLength);
                        notification.SampleData = BitConverter.GetBytes(1234u);
                        notification.NotificationHandle = entry.Key;
                        TcAdsStampHeader stamp = new TcAdsStampHeader(DateTime.Now.Ticks, 1);
                        stamp.NotificationSamples = new TcAdsNotificationSample[] {notification};

                        this.AdsDeviceNotificationReq(entry.Value.ReturnAddress, 0, 1, new TcAdsStampHeader[] {stamp});
                        // Only the first matching request gets the notification on each change.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("sendNotificationOnChange->" + ex.Message);
            }
        }

        public void InitiateEvent()
        {
            // With no OnChange subscription, nothing happens.
            OnChangeNotificationEvent?.Invoke(null, EventArgs.Empty);
        }

        #endregion

        public AdsErrorCode ShowBrowser(string url, System.Drawing.Rectangle rect, object rAddr = null, uint invokeId = 0)
        {
            // Slot 0 always holds the local device created in LoadPlugins; without it the browser
            // cannot be shown.
            if (!Devices.TryGetValue(0, out ADSDevice dev))
                return AdsErrorCode.InternalError;

            var stData = new Norlerex.DCON.Common.LocalPlugins.Structs.BrowserWindow.StShowBrowserWindow()
            {
                URL = url,
                XPos = (short) rect.X,
                YPos = (short) rect.Y,
                Height = (short) rect.Height,
                Width = (short) rect.Width
            };

            MessageBuffer msg = new MessageBuffer()
            {
                rAddr = rAddr,
                invokeId = invokeId,
                indexGroup = 0x0911,
                indexOffset = 0x0001,
                MustSendAnswerToPLC = false,
                data = ByteFunctions.ToByteArray(stData)
            };
            
            dev.Write_Synchronous(msg);
            Logger.LogDebug($"[Server.ShowBrowser] returns {dev.adsError.ToString()}");
            return dev.adsError;
        }

        public AdsErrorCode HideBrowser(object rAddr, uint invokeId)
        {
            if (!Devices.TryGetValue(0, out ADSDevice dev))
                return AdsErrorCode.InternalError;
            
            MessageBuffer msg = new MessageBuffer()
            {
                rAddr = rAddr,
                invokeId = invokeId,
                indexGroup = 0x0911,
                indexOffset = 0x0002,
                MustSendAnswerToPLC = false,
                data = new byte[]{} // 0 byte array
            };
            
            dev.Write_Synchronous(msg);
            Logger.LogDebug($"[Server.HideBrowser] returns {dev.adsError.ToString()}");
            return dev.adsError;
        }
        
        public delegate void OnChangeNotification(object sender, EventArgs e);
    }
}
