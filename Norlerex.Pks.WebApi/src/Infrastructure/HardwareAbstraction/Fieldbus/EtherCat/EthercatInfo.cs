/*
 * Gives the EtherCAT module the common read and write shape used for fieldbus settings. Reading
 * creates an empty FieldBusInfo and fills it only with the common values that IFieldBusFunctions
 * reads for every bus type.
 */
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.EtherCat
{
    public class EthercatInfo : IReadWriteFieldBusInfo
    {
        private readonly IFieldBusFunctions FieldBusFunctions;

        public EthercatInfo(IFieldBusFunctions fieldBusFunctions)
        {
            FieldBusFunctions = fieldBusFunctions;
        }

        public async Task<FieldBusInfo> ReadFieldBusInformations()
        {
            var info = new FieldBusInfo();
            await FieldBusFunctions.ReadCommonFieldBusInfoValues(info);
            return info;
        }

        public async Task WriteSettings(FieldBusInfo fieldBusInfo)
        {
            await FieldBusFunctions.SetParameterAsync(1, new byte[2]);
        }

    }
}
