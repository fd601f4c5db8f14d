/*
 * Fronts the fieldbus module for the rest of the API. StartFieldBus initialises the module through
 * IFieldBusFunctions. Settings reads and writes go to IFieldBusSettingsHandler, and process I/O
 * and the heartbeat go to IFieldBusIoHandler. Every operation except startup first checks
 * IFieldBusFunctions.IsFieldbusModuleAvailable and throws FieldbusModuleNotAvailableException when
 * it is false, so callers must handle that exception rather than expect an empty result. The class
 * keeps no state beyond its three injected collaborators.
 */
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus
{
    public class FieldBus : IFieldBus
    {
        private readonly IFieldBusFunctions FieldBusFunctions;
        private readonly IFieldBusSettingsHandler FieldBusSettingsHandler;
        private readonly IFieldBusIoHandler FieldBusIoHandler;

        /// <summary>
        /// Both properties pass straight through to IFieldBusFunctions on every access, so nothing
        /// is cached here.
        /// </summary>
        public bool IsFieldbusAvailable { get => FieldBusFunctions.IsFieldbusModuleAvailable; }
        public FieldBusTypes FieldBusType { get => FieldBusFunctions.FieldBusType; }

        public FieldBus(IFieldBusFunctions fieldBusFunctions, IFieldBusSettingsHandler fieldBusSettingsHandler, IFieldBusIoHandler fieldBusIoHandler)
        {
            this.FieldBusFunctions = fieldBusFunctions;
            this.FieldBusSettingsHandler = fieldBusSettingsHandler;
            this.FieldBusIoHandler = fieldBusIoHandler;
        }

        public Task StartFieldBus(bool isUnitTest = false)
        {
            // On Windows the method returns without touching the module unless isUnitTest is true;
            // on other platforms initialisation always runs.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && isUnitTest == false)
                return Task.CompletedTask;

            try
            {

                // Any exception from initialisation is swallowed, so startup never fails here; the
                // availability guard in each later call decides whether that call proceeds.
                FieldBusFunctions.InitFieldBus();
            }
            catch
            {
                //Fieldbussettings could not be loaded for startup ... 
            }
            return Task.CompletedTask;
        }

        public async Task<FieldBusInfo> GetFieldBusSettings()
        {
            if (!FieldBusFunctions.IsFieldbusModuleAvailable)
                throw new FieldbusModuleNotAvailableException();

            // The bus type passed to the settings handler comes from the functions object, not
            // from the caller.
            return await FieldBusSettingsHandler.ReadFieldbusSettings(FieldBusFunctions.FieldBusType);
        }

        public async Task WriteFieldBusSettings(FieldBusInfo fieldBusInfo, FieldBusTypes fieldBusType)
        {
            if (!FieldBusFunctions.IsFieldbusModuleAvailable)
                throw new FieldbusModuleNotAvailableException();

            await FieldBusSettingsHandler.WriteFieldBusSettings(fieldBusInfo, fieldBusType);
        }

        public async Task<FieldbusInputs> ReadInputs()
        {
            if (!FieldBusFunctions.IsFieldbusModuleAvailable)
                throw new FieldbusModuleNotAvailableException();

            return await FieldBusIoHandler.ReadFieldBusInputs();
        }

        // Not in use 
        // Due to the lower execution time of the PLC on the machine, the inputs are also written by the machine.
        // With Profinet, the inputs can only be written if a connection has been established to the master 
        public async Task WriteOutputs(FieldbusOutputs outputs)
        {
            // Same availability guard as the other I/O calls; when the module is missing, the
            // exception reaches the caller and nothing is sent.
            if (!FieldBusFunctions.IsFieldbusModuleAvailable)
                throw new FieldbusModuleNotAvailableException();

            // force is always passed as true here.
            await FieldBusIoHandler.WriteFieldBusOutputs(outputs, force: true);
        }

        public async Task WriteHeartbeat(bool heartBeatValue)
        {
            if (!FieldBusFunctions.IsFieldbusModuleAvailable)
                throw new FieldbusModuleNotAvailableException();

            await FieldBusIoHandler.WriteHeartBeat(heartBeatValue);
        }

        public async Task<int> GetStatus()
        {
            if (!FieldBusFunctions.IsFieldbusModuleAvailable)
                throw new FieldbusModuleNotAvailableException();

            // Reads 2 bytes at parameter 999 and converts them to a 16-bit value.
            byte[] readResult = await FieldBusFunctions.GetParameterAsync(999, 2);
            // BitConverter uses the host byte order. On a little-endian host the bytes {0x01,
            // 0x02} become 0x0201, i.e. 513, which widens to int without loss.
            return BitConverter.ToUInt16(readResult);
        }
    }
}
