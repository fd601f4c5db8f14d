/*
 * Declares reading and saving a DateTimeSetting, where the save takes the complete object and
 * returns nothing.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings.Model;

namespace Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings
{
    public interface IDateTimeSettingsService
    {
        Task<DateTimeSetting> GetDateTimeSetting();
        Task SaveDateTimeSetting(DateTimeSetting dateTimeSetting);
    }
}
