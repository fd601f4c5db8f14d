/*
 * Service-level counterpart of IConcreteDownloader with the same two operations: list the recorded
 * measurements at an address and download one recording as bytes.
 */
using Norlerex.Ast.Communication.Measurement.Model;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.Measurement
{
    public interface IMeasurementService
    {
        Task<RecordedMeasurements> AvailableMeasurements(string address, CancellationToken cancelToken);
        Task<byte[]> DownloadMeasurement(string address, RecordedMeasurement recording, CancellationToken cancelToken);
    }
}
