/*
 * Collects screwdriving final results from a device at an address. It detects the hardware type
 * and picks that type's factory. The factory's path provider finds the result files on the
 * device's listing page, its downloader fetches each file as text, and its value processor turns
 * the lines into results. The shared converter then maps those results to the domain model. Only
 * files whose listing date is on or after the given day are read, and results from all files end
 * up in one list, in the order the files and their rows are processed.
 */
using Norlerex.Ast.Communication.FinalResults.DownloadPathProvider;
using Norlerex.Ast.Communication.FinalResults.DownloadPathProvider.Implementations;
using Norlerex.Ast.Communication.FinalResults.Factory;
using Norlerex.Ast.Communication.FinalResults.Factory.Platforms;
using Norlerex.Ast.Communication.FinalResults.FinalResultDownloader;
using Norlerex.Ast.Communication.FinalResults.ValueProcessor;
using Norlerex.Ast.Communication.FinalResults.ValueProcessor.Implementations;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.FinalResults.Converter;

namespace Norlerex.Ast.Communication.FinalResults
{
    public class DefaultFinalResultService : IFinalResultService
    {
        private readonly IHardwareDetectionService HardwareDetectionService;
        private readonly IDownloadService DownloadService;
        /// <summary>
        /// Built in the constructor rather than injected, so every service instance has its own
        /// converter for all hardware types.
        /// </summary>
        private readonly FinalResultToNorlerexDomainConverter Converter;

        public DefaultFinalResultService(
            IHardwareDetectionService hardwareDetectionService,
            IDownloadService downloadService)
        {
            this.HardwareDetectionService = hardwareDetectionService;
            this.DownloadService = downloadService;
            this.Converter = new FinalResultToNorlerexDomainConverter();
        }

        /// <summary>
        /// DateTime.MinValue is the earliest possible day, so every listed file passes the date
        /// filter, including files whose date could not be parsed.
        /// </summary>
        public async Task<List<FinalResult>> GetAsync(string address, CancellationToken cancellationToken)
        {
            return await this.GetAsyncFromDate(address, DateTime.MinValue, cancellationToken);
        }

        public async Task<List<FinalResult>> GetAsyncFromDate(string address, DateTime dateFrom, CancellationToken cancellationToken)
        {
            var finalResultsAllFiles = new List<FinalResult>();

            // Detection has to finish first, because the hardware type decides which path
            // provider, downloader and value processor are used below.
            var hardwareType = await this.HardwareDetectionService.DetectHardwareTypeAsync(address, cancellationToken);

            var factory = AbstractFinalResultFactory.GetFactory(hardwareType, this.DownloadService);

            var downloadPathProvider = factory.CreateDownloadPathProvider();
            var finalResultDownloader = factory.CreateFinalResultDownloader();
            var valueProcessor = factory.CreateValueProcessor();

            // The listing page is downloaded only once per call. Its HTML is the only input that
            // GetPathsWithDates uses to find file links and their dates.
            var siteContent = await this.DownloadService.DownloadSiteAsync(downloadPathProvider.GetSitePath(address), cancellationToken);

            var finalResultPathsWithFileCreatedDate = downloadPathProvider.GetPathsWithDates(address, siteContent);
            // Only the date part of dateFrom is compared. A file listed for the same day as
            // dateFrom is kept even when dateFrom carries a later time of day.
            foreach (var file in finalResultPathsWithFileCreatedDate.Where(x => x.Value >= dateFrom.Date))
            {
                try
                {
                    var linesOfFile = await finalResultDownloader.GetFileAsStrings(file.Key, cancellationToken);
                    var finalResults = valueProcessor.Convert(linesOfFile);
                    // Any exception other than cancellation from downloading, parsing or
                    // converting a file is not caught here and ends the whole call.
                    finalResultsAllFiles.AddRange(this.Converter.ConvertToNorlerexDomain(finalResults));
                }
                catch (OperationCanceledException _)
                {
                    throw new FileNotFoundException($"File '{file}' cannot be downloaded from AST.");
                }
            }

            // Empty when the listing holds no matching links or no file is new enough.
            return finalResultsAllFiles;
        }
    }
}
