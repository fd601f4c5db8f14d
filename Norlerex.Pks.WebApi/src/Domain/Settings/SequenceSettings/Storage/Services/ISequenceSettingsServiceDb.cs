/*
 * Declares reading the SequenceSettingsDb object and saving it asynchronously through a returned
 * Task.
 */
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Services
{
    public interface ISequenceSettingsServiceDb
    {
        SequenceSettingsDb GetSequenceSetting();
        Task SaveSequenceSetting(SequenceSettingsDb sequenceSettingsDb);
    }
}
