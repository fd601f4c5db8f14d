/*
 * Maps a detected hardware type to the object that reads serial number, software version and
 * system data. Ast11 and Ast10 share the Ast11 algorithm type, and Ast40 has its own. Every other
 * type also gets an Ast11 algorithm, so a lookup always returns a usable downloader and never an
 * unsupported marker.
 */
using System.Collections.Generic;
using Norlerex.Ast.Communication.SystemInformation.Algorithms.Implementations.Ast11;
using Norlerex.Ast.Communication.SystemInformation.Algorithms.Implementations.Ast40;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.HardwareDetection;

namespace Norlerex.Ast.Communication.SystemInformation.Algorithms
{
    public class AlgorithmForDownloadSystemInformation : IAlgorithmForDownloadSystemInformation
    {
        /// <summary>
        /// Static, so all instances share these downloaders and the download services inside them.
        /// </summary>
        private static readonly Dictionary<HardwareType, IConcreteDownloaderForSystemInformation> Dictionary =
            new Dictionary<HardwareType, IConcreteDownloaderForSystemInformation>()
            {
                { HardwareType.Ast11, new Ast11SystemInformationAlgorithm(new DefaultDownloadService(),new Ast11SystemInformationParsingService()) },
                { HardwareType.Ast10, new Ast11SystemInformationAlgorithm(new DefaultDownloadService(),new Ast11SystemInformationParsingService()) },
                { HardwareType.Ast40, new Ast40SystemInformationAlgorithm(new DefaultDownloadService(),new Ast40SystemInformationParsingService()) }
            };

        /// <summary>
        /// Created per instance and built the same way as the Ast11 entry, so unknown hardware is
        /// read as if it were Ast11.
        /// </summary>
        private readonly IConcreteDownloaderForSystemInformation DefaultDownloadService =
            new Ast11SystemInformationAlgorithm(new DefaultDownloadService(),new Ast11SystemInformationParsingService());

        public IConcreteDownloaderForSystemInformation GetDownloaderFor(HardwareType hardwareType)
        {
            if (!Dictionary.ContainsKey(hardwareType))
            {
                return DefaultDownloadService;
            }

            return Dictionary[hardwareType];
        }
    }
}
