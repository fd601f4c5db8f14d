/*
 * Declares loading and deleting measurements under one path. LoadMeasurements returns a single
 * MeasurementItem rather than a collection. DeleteMeasurements takes no argument, so a caller
 * cannot choose which measurements it removes.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Measurements.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Measurements
{
    [ApiPath("/processdata/measurements")]
    public interface IMeasurementService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<MeasurementItem> LoadMeasurements();


        [ApiMethod(ApiMethod.Delete)]
        Task DeleteMeasurements();
    }
}
