/*
 * Declares reading and deleting final values under one path. GetFinalValues returns a
 * FinalValuesModel asynchronously, while DeleteAllFinalValues takes no argument and returns a Task
 * with no result.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.FinalValues.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.FinalValues
{
    [ApiPath("/processdata/finalvalues")]
    public interface IFinalValuesService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<FinalValuesModel> GetFinalValues();


        [ApiMethod(ApiMethod.Delete)]
        Task DeleteAllFinalValues();
    }
}
