/*
 * Reads fieldbus information and writes settings from a FieldBusInfo back, both asynchronously.
 */
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure
{
    public interface IReadWriteFieldBusInfo
    {
        Task<FieldBusInfo> ReadFieldBusInformations();

        Task WriteSettings(FieldBusInfo fieldBusInfo);
    }
}
