/*
 * Declares reading and saving the SequenceSetting as a whole object asynchronously.
 */
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Settings.SequenceSettings
{
    public interface ISequenceSettingsService
    {
        Task<SequenceSetting> GetSequenceSetting();
        Task SaveSequenceSetting(SequenceSetting sequenceSetting);
    }
}
