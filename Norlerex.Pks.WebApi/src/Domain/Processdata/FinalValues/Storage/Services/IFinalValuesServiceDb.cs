/*
 * Declares storage for final-value records: list, asynchronous insert, a parameterless delete, and
 * three string-returning reads for all items, one id, or the latest.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Domain.Processdata.FinalValues.Storage.Services
{
    public interface IFinalValuesServiceDb
    {
        List<FinalValuesDb> GetFinalValues();
        Task Insert(FinalValuesDb finalValuesDb);
        void Delete();
        string GetContentForAllItems();
        string GetContentForId(int finalValuesId);
        string GetLatest();
    }
}
