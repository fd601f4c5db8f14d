/*
 * Declares reading and saving the fieldbus setting as one FieldbusSettingDto in both directions.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;

namespace Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings
{
    public interface IFieldbusSettingService
    {
        Task<FieldbusSettingDto> GetFieldbusSetting();
        Task SaveFieldbusSetting(FieldbusSettingDto fieldbusSetting);
    }
}
