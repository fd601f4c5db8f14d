/*
 * Declares reading all final values, deleting all of them, and downloading one file by integer id
 * as a string.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.ProcessData.FinalValues.Model;

namespace Norlerex.Pks.Services.Hardware.ProcessData.FinalValues
{
    public interface IFinalValuesService
    {
        Task<FinalValuesModel> GetFinalValues();
        Task DeleteAllFinalValues();
        public Task<string> DownloadFinalValue(int fileId);
    }
}
