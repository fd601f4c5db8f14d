/*
 * Chooses the downloader for a detected hardware type. The static table pairs each known type with
 * a download algorithm and a parser. Ast5, Ast5S, Ast6 and Asti6 use the Ast11 URL scheme with the
 * Ast5 parser, Ast10 and Ast11 use it with the Ast11 parser, Ast40 has its own pair, and Ast12
 * uses the REST downloader. Every other type, including None, falls back to an Ast40 downloader.
 */
using System.Collections.Generic;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast5;
using Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast11;
using Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast12;
using Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast40;

namespace Norlerex.Ast.Communication.Measurement.Algorithms
{
    ///<inheritdoc cref="IAlgorithmForDownload"/>
    public class AlgorithmForDownload : IAlgorithmForDownload
    {
        /// <summary>
        /// Static, so every instance and caller receives the same downloader objects; each entry
        /// builds its own DefaultDownloadService.
        /// </summary>
        private static readonly Dictionary<HardwareType, IConcreteDownloader> Dictionary = new Dictionary<HardwareType, IConcreteDownloader>
        {
            { HardwareType.Ast5, new Ast11Algorithm(new DefaultDownloadService(), new Ast5ParsingService()) },
            { HardwareType.Ast5S, new Ast11Algorithm(new DefaultDownloadService(), new Ast5ParsingService()) },
            { HardwareType.Ast6, new Ast11Algorithm(new DefaultDownloadService(), new Ast5ParsingService()) },
            { HardwareType.Asti6, new Ast11Algorithm(new DefaultDownloadService(), new Ast5ParsingService()) },
            { HardwareType.Ast10, new Ast11Algorithm(new DefaultDownloadService(), new Ast11ParsingService()) },
            { HardwareType.Ast11, new Ast11Algorithm(new DefaultDownloadService(), new Ast11ParsingService()) },
            { HardwareType.Ast40, new Ast40Algorithm(new DefaultDownloadService(), new Ast40ParsingService()) },
            { HardwareType.Ast12, new Ast12Algorithm(new DefaultDownloadService()) },
        };

        /// <summary>
        /// This fallback is created per AlgorithmForDownload instance, not shared through the
        /// static table.
        /// </summary>
        private readonly IConcreteDownloader DefaultDownloadService = new Ast40Algorithm(new DefaultDownloadService(), new Ast40ParsingService());

        ///<inheritdoc cref="IAlgorithmForDownload"/>
        public IConcreteDownloader GetDownloaderFor(HardwareType hardwareType)
        {
            if (!Dictionary.ContainsKey(hardwareType))
            {
                return DefaultDownloadService;
            }

            return Dictionary[hardwareType];
        }
    }
}
