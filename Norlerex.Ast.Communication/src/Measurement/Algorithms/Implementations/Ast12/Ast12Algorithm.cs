using System;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast12.Model;
using Norlerex.Ast.Communication.Measurement.Model;
using Newtonsoft.Json;

namespace Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast12
{
    ///<inheritdoc cref="IConcreteDownloader"/>
    public class Ast12Algorithm : IConcreteDownloader
    {
        private readonly IDownloadService DownloadService;

        private const int RestApiPort = 8081;
        private const string RestApiMeasurementsPath = "api/v1.0/processdata/measurements";

        ///<inheritdoc cref="IConcreteDownloader"/>
        public Ast12Algorithm(IDownloadService downloadService)
        {
            DownloadService = downloadService;
        }

        ///<inheritdoc cref="IConcreteDownloader"/>
        public async Task<RecordedMeasurements> AvailableMeasurementsAsync(string address, CancellationToken cancelToken)
        {
            var result = new RecordedMeasurements();

            var measurementsUrl = GetRestApiAddressWithPort(address);

            var siteContent = await DownloadService.DownloadSiteAsync(measurementsUrl, cancelToken);

            // An empty body, such as the empty string DefaultDownloadService returns for 204,
            // means no measurements.
            if (string.IsNullOrEmpty(siteContent))
            {
                return result;
            }

            // Json.NET fills MeasurementList through its constructor, matching the measurements
            // parameter to the JSON property of that name.
            var measurements = JsonConvert.DeserializeObject<MeasurementList>(siteContent);

            foreach (MeasurementItem measurementItem in measurements.Measurements)
            {
                // DisplayName falls back to Url when the item has no Name.
                result.AddMeasurement(
                    new RecordedMeasurement
                    {
                        DetectedHardwareType = HardwareType.Ast12,
                        DisplayName = measurementItem.Name ?? measurementItem.Url,
                        Identifier = RemoveFileProtocol(measurementItem.Url)
                    });
            }

            return result;
        }

        private static string RemoveFileProtocol(string url)
        {
            // Removes every case-sensitive occurrence of the prefix; a null Url throws
            // NullReferenceException.
            return url.Replace("d-graph://", string.Empty);
        }

        private static string GetRestApiAddressWithPort(string address)
        {
            var ipAddressUri = new Uri("http://" + address);

            var urlBuilder = new UriBuilder
            {
                Host = ipAddressUri.Host,
                Port = RestApiPort,
                Scheme = ipAddressUri.Scheme,
                Path = RestApiMeasurementsPath
            };

            return urlBuilder.ToString();
        }

        ///<inheritdoc cref="IConcreteDownloader"/>
        public async Task<byte[]> DownloadMeasurementAsync(string address, RecordedMeasurement measurement, CancellationToken cancelToken)
        {
            // After prefix removal the identifier must be an absolute URL or file: URI, because
            // DownloadFileAsync passes it to the Uri constructor.
            return await DownloadService.DownloadFileAsync(measurement.Identifier, cancelToken);
        }
    }
}
