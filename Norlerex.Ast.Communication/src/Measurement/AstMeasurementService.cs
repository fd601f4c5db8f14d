/*
 * Routes measurement requests to a downloader chosen per hardware type. Listing recordings first
 * probes the device at the address to learn its type. Downloading instead reuses the type stored
 * on the recording, so it sends no probe.
 */
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.Measurement.Algorithms;
using Norlerex.Ast.Communication.Measurement.Model;

namespace Norlerex.Ast.Communication.Measurement
{
	public class AstMeasurementService : IMeasurementService
	{
		private readonly IAlgorithmForDownload AlgorithmForDownload;
		private readonly IHardwareDetectionService HardwareDetectionService;

		public AstMeasurementService(IHardwareDetectionService hardwareDetectionService, IAlgorithmForDownload algorithmForDownload)
		{
			HardwareDetectionService = hardwareDetectionService;
			AlgorithmForDownload = algorithmForDownload;
		}

		/// <summary>
		/// Detection must finish before a downloader can be picked, and the same cancellation token
		/// is passed to both awaited steps.
		/// </summary>
		public async Task<RecordedMeasurements> AvailableMeasurements(string address, CancellationToken cancelToken)
		{
			var hardwareType = await HardwareDetectionService.DetectHardwareTypeAsync(address, cancelToken);
			var concreteDownloader = AlgorithmForDownload.GetDownloaderFor(hardwareType);
			return await concreteDownloader.AvailableMeasurementsAsync(address, cancelToken);
		}

		/// <summary>
		/// A null recording throws when its hardware type is read, before any downloader is chosen.
		/// </summary>
		public async Task<byte[]> DownloadMeasurement(string address, RecordedMeasurement recording, CancellationToken cancelToken)
		{
			var concreteDownloader = AlgorithmForDownload.GetDownloaderFor(recording.DetectedHardwareType);
			return await concreteDownloader.DownloadMeasurementAsync(address, recording, cancelToken);
		}
	}

}
