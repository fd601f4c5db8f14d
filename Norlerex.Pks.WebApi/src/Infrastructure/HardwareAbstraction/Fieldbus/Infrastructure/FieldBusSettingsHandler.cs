/*
 * Reads and writes the module's settings through one helper per protocol, all sharing the same
 * register access object. Writing follows a fixed sequence. First come the protocol registers,
 * then a clear command on register 1999 and a wait for bit 0x80 at 999 to read 0. Next come a
 * store command and a wait for that bit to read 1, and finally a reset command. Every type runs
 * the whole sequence, including types with no protocol-specific registers.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.EtherCat;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.EthernetIp;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Profibus;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.ProfiNet;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure
{
    public class FieldBusSettingsHandler : IFieldBusSettingsHandler
    {
        private readonly EthernetIpInfo EthernetIpInfo;
        private readonly EthercatInfo EthercatInfo;
        private readonly ProfibusInfo ProfibusInfo;
        private readonly ProfiNetInfo ProfiNetInfo;
        private readonly IFieldBusFunctions FieldBus = null!;

        public FieldBusSettingsHandler(IFieldBusFunctions fieldBus)
        {
            FieldBus = fieldBus;
            EthercatInfo = new EthercatInfo(fieldBus);
            EthernetIpInfo = new EthernetIpInfo(fieldBus);
            ProfibusInfo = new ProfibusInfo(fieldBus);
            ProfiNetInfo = new ProfiNetInfo(fieldBus);
        }


        /// <summary>
        /// Types without a helper, such as OpenmodbusTcp, None or Undefined, yield an empty
        /// FieldBusInfo instead of throwing.
        /// </summary>
        public async Task<FieldBusInfo> ReadFieldbusSettings(FieldBusTypes fieldBusType) =>
            fieldBusType switch
            {
                FieldBusTypes.Ethercat => await EthercatInfo.ReadFieldBusInformations(),
                FieldBusTypes.EthernetIp => await EthernetIpInfo.ReadFieldBusInformations(),
                FieldBusTypes.ProfiBus => await ProfibusInfo.ReadFieldBusInformations(),
                FieldBusTypes.ProfiNet => await ProfiNetInfo.ReadFieldBusInformations(),
                _ => new FieldBusInfo()
            };
        

        public async Task<bool> WriteFieldBusSettings(FieldBusInfo fieldBusInfo, FieldBusTypes fieldBusType)
        {
            await WriteModuleSpecificSettings(fieldBusInfo, fieldBusType);
            await ClearConfigFlag();
            await WaitUntilFlsCfgIsZero();
            await StoreConfig();
            await WaitUntilFlsCfgIsOne();
            // An exception from the reset command is swallowed, so once the second wait ends the
            // method returns true.
            try
            {
                await SetResetFlag();
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Ethercat, OpenmodbusTcp, Undefined and None write no protocol registers here.
        /// </summary>
        private async Task WriteModuleSpecificSettings(FieldBusInfo fieldBusInfo, FieldBusTypes fieldBusType)
        {
            switch (fieldBusType)
            {
                case FieldBusTypes.EthernetIp:
                    await EthernetIpInfo.WriteSettings(fieldBusInfo);
                    break;
                case FieldBusTypes.ProfiBus:
                    await ProfibusInfo.WriteSettings(fieldBusInfo);
                    break;
                case FieldBusTypes.ProfiNet:
                    await ProfiNetInfo.WriteSettings(fieldBusInfo);
                    break;
                case FieldBusTypes.OpenmodbusTcp:
                case FieldBusTypes.Ethercat:
                case FieldBusTypes.Undefined:
                case FieldBusTypes.None:
                default:
                    break;
            }
        }


        /// <summary>
        /// SetParameterAsync turns each two-byte array into one register in host order, so on
        /// little-endian hosts the first value lands in the low byte.
        /// </summary>
        private static readonly byte[] ClearCfgFlagOutBytes = { 0x40, 0x00 };
        private static readonly byte[] StoreCfgFlagOutBytes = { 0x80, 0x00 };
        private static readonly byte[] SetResetFlagOutBytes = { 0x01, 0x00 };

        private async Task ClearConfigFlag()
        {
            await FieldBus.SetParameterAsync(1999, ClearCfgFlagOutBytes);
        }


        /// <summary>
        /// Polls register 999 with a 1 ms pause between reads until bit 0x80 of its first byte
        /// reads 0; the store command is sent only after that.
        /// </summary>
        private async Task WaitUntilFlsCfgIsZero()
        {
            var inBytes = await FieldBus.GetParameterAsync(999, 2);
            while ((inBytes[0] & 0x80) != 0)
            {
                inBytes = await FieldBus.GetParameterAsync(999, 2);
                await Task.Delay(1);
            }
        }

        private async Task StoreConfig()
        {
            await FieldBus.SetParameterAsync(1999, StoreCfgFlagOutBytes);
        }

        /// <summary>
        /// Mirror of the wait above: polls until bit 0x80 reads 1, and only then is the reset
        /// command sent.
        /// </summary>
        private async Task WaitUntilFlsCfgIsOne()
        {
            var inBytes = await FieldBus.GetParameterAsync(999, 2);
            while ((inBytes[0] & 0x80) == 0)
            {
                inBytes = await FieldBus.GetParameterAsync(999, 2);
                await Task.Delay(1);
            }
        }

        private async Task SetResetFlag()
        {
            await FieldBus.SetParameterAsync(1999, SetResetFlagOutBytes);
        }
    }
}
