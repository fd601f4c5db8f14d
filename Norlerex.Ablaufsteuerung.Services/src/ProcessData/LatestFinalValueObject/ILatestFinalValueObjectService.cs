/*
 * Declares one asynchronous read of the latest final value object, tagged Get. The return type is
 * written as Model.LatestFinalValue, qualified through the Model namespace imported above.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject
{
    [ApiPath("/processdata/latestfinalvalueobject")]
    public interface ILatestFinalValueObjectService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<Model.LatestFinalValue> GetLatestFinalValueObject();
    }
}
