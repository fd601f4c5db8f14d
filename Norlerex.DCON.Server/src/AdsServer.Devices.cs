using System;
using Norlerex.Common;
using Norlerex.DCON.Server.Infrastructure;
using Norlerex.DCON.Server.Utilities;
using TwinCAT.Ads;
using Ads = TwinCAT.Ads;

namespace Norlerex.DCON.Server
{
    public sealed partial class AdsServer
    {
        /// <summary>
        /// Creates the device for the slot of the request: the plug-in is chosen by the title of the
        /// web page at the address in the create data ("IP[:Port];user;pw"), then credentials and
        /// licence are checked. The answer goes to the client when sendAnswer is set.
        /// </summary>
        private void CreateDevice(MessageBuffer msg, bool sendAnswer)
        {
            try
            {
                var adsError = AdsErrorCode.NoError;
                Logger.LogInformation($"Create Device. Slot:{msg.slot} Data:'{MaskOutPasswordFromCreationData(msg)}'");
                if (msg.slot == 0 || Devices.ContainsKey(msg.slot))
                {
                    Logger.LogError($"Create Device failed. Slot:{msg.slot} is already in use.");
                    adsError = AdsErrorCode.DeviceExists;
                }
                else
                {
                    var firstMem = GC.GetTotalMemory(true);
                    var device = ASTFactory.Get(msg, LoadedPlugins);
                    if (device == null)
                    {
                        Logger.LogError($"Create Device failed. No known device found. Slot:{msg.slot}");
                        adsError = AdsErrorCode.DeviceNotFound;
                    }
                    else if (CredentialsAreMissing(msg, device, out adsError))
                    {
                        device.Dispose();
                        return;
                    }
                    else if (LicenseCheck(device, ref adsError) == null)
                    {
                        Logger.LogError($"Create Device failed. '{device.Name}' is not licensed. Slot:{msg.slot}");
                        device.Dispose();
                    }
                    else
                    {
                        AddDevice(msg, device, GC.GetTotalMemory(false) - firstMem);
                    }
                }

                if (sendAnswer)
                    ServerFunctions.EmitWriteResult(msg, adsError);
            }
            catch (Exception e)
            {
                Logger.LogError("[Server.CreateDevice] Exception:" + e.Message);
                ServerFunctions.EmitWriteResult(msg, AdsErrorCode.InternalError);
            }
        }

        /// <summary>
        /// Creates a device that is not found over HTTP: the create data names the plug-in. After the
        /// licence check the create request goes to the device itself, which answers the client or
        /// reports a create failure.
        /// </summary>
        private void CreateSpecialDevice(MessageBuffer msg)
        {
            try
            {
                var adsError = AdsErrorCode.NoError;
                var createData = msg.data.ToStructureVerifyPackMode<CreateSpecialDeviceDataStruct>("CreateSpecialDevice");
                ADSDevice device = null;
                if (msg.slot == 0 || Devices.ContainsKey(msg.slot))
                {
                    adsError = AdsErrorCode.DeviceExists;
                }
                else if (!LoadedPlugins.TryGetValue(createData.DeviceName.Trim0(), out var plugin) ||
                         (device = plugin.Typ.CreateInstance<ADSDevice>(msg)) == null)
                {
                    adsError = AdsErrorCode.DeviceNotFound;
                }
                else if (LicenseCheck(device, ref adsError) == null)
                {
                    device.Dispose();
                }

                if (adsError != AdsErrorCode.NoError)
                {
                    Logger.LogError($"Create special Device '{createData.DeviceName}' failed: {adsError}. Slot:{msg.slot}");
                    ServerFunctions.EmitWriteResult(msg, adsError);
                    return;
                }

                SpecialDevicesSlots.Add(msg.slot);
                AddDevice(msg, device, 0);
                device.Write_Synchronous(msg);
            }
            catch (Exception e)
            {
                Logger.LogError("[Server.CreateSpecialDevice] Exception:" + e.Message);
                ServerFunctions.EmitWriteResult(msg, AdsErrorCode.DeviceInvalidData);
            }
        }

        private void AddDevice(MessageBuffer msg, ADSDevice device, long memory)
        {
            device._EmitReadResult += ServerFunctions.EmitReadResult;
            device._EmitReadWriteResult += ServerFunctions.EmitReadWriteResult;
            device._EmitWriteResult += ServerFunctions.EmitWriteResult;
            device._LoggerNotification += Norlerex.FormFunctions.LoggerItemAdd;
            device._LoggerNotificationEx += Norlerex.FormFunctions.LoggerItemAddEx;
            device.DeviceCreateFailure += OnDeviceCreateFailure;
            Devices[msg.slot] = device;
            DeviceInfos[msg.slot] = new DeviceInformation(msg.data) { Memory = memory };
            IncrementSlotAllocationCount(msg.slot);
            Logger.LogSuccess($"Device created. Slot:{msg.slot} ({device.Type})");
        }

        /// <summary>Creates a plug-in device that needs no create data.</summary>
        public ADSDevice TryGetPluginDevice(string className) => TryGetPluginDevice(className, new MessageBuffer());

        #region Answers with the device error codes

        public AdsErrorCode AdsWriteRes(object rAddr, uint invokeId, AdsErrorCode result) =>
            (AdsErrorCode)AdsWriteRes((AmsAddress)rAddr, invokeId, (Ads.AdsErrorCode)result);

        public AdsErrorCode AdsReadRes(object rAddr, uint invokeId, AdsErrorCode result, uint cbLength, byte[] data) =>
            (AdsErrorCode)AdsReadRes((AmsAddress)rAddr, invokeId, (Ads.AdsErrorCode)result, cbLength, data);

        public AdsErrorCode AdsReadWriteRes(object rAddr, uint invokeId, AdsErrorCode result, uint cbLength, byte[] data) =>
            (AdsErrorCode)AdsReadWriteRes((AmsAddress)rAddr, invokeId, (Ads.AdsErrorCode)result, cbLength, data);

        private void AdsReadDeviceInfoRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result, string name, AdsVersion version) =>
            AdsReadDeviceInfoRes(rAddr, invokeId, (Ads.AdsErrorCode)result, name, version);

        private void AdsReadStateRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result, AdsState adsState, ushort deviceState) =>
            AdsReadStateRes(rAddr, invokeId, (Ads.AdsErrorCode)result, adsState, deviceState);

        private void AdsWriteControlRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result) =>
            AdsWriteControlRes(rAddr, invokeId, (Ads.AdsErrorCode)result);

        private void AdsAddDeviceNotificationRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result, uint handle) =>
            AdsAddDeviceNotificationRes(rAddr, invokeId, (Ads.AdsErrorCode)result, handle);

        private void AdsDelDeviceNotificationRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result) =>
            AdsDelDeviceNotificationRes(rAddr, invokeId, (Ads.AdsErrorCode)result);

        #endregion
    }
}
