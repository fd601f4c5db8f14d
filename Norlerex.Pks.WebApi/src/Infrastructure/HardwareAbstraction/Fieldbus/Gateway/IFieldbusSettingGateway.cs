/*
 * Gateway contract that writes fieldbus settings and reads them back, both asynchronously, as
 * FieldbusSettingDto.
 */
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Gateway
{
    public interface IFieldbusSettingGateway
    {
        Task WriteFieldbusSetting(FieldbusSettingDto setting);

        Task<FieldbusSettingDto> ReadFieldbusSetting();
    }

}
