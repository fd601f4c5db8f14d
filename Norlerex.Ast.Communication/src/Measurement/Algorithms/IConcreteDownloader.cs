/*
 * Per-hardware downloader: AvailableMeasurementsAsync lists the recorded measurements at an
 * address, and DownloadMeasurementAsync fetches a given RecordedMeasurement as bytes.
 */
using Norlerex.Ast.Communication.Measurement.Model;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.Measurement.Algorithms
{
    public interface IConcreteDownloader
    {
        Task<RecordedMeasurements> AvailableMeasurementsAsync(string address, CancellationToken cancelToken);
        Task<byte[]> DownloadMeasurementAsync( string address, RecordedMeasurement measurement, CancellationToken cancelToken);
    }
}
