/*
 * Serves two kinds of actual-data reads selected by an index string. Index "0" downloads the
 * controller's actual-values CSV over HTTP from the configured host and returns it as text. Index
 * "1" fetches the latest final-value object from its service, maps it and returns it as JSON.
 * Every failure is logged and turned into an empty string.
 */
using System;
using System.ComponentModel.Composition;
using System.Text;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject;
using Norlerex.ADSHttp.AST12.XP.Infrastructure.Mapper;
using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.DCON.Server;
using Newtonsoft.Json;

namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTActualData))]
    public sealed class Ast12ActualData : ASTActualData
    {
        private readonly ILatestFinalValueObjectService LatestFinalValueObjectService;
        private readonly string Host;
        private readonly IHttpClient HttpClient;

        /// <summary>
        /// Index strings compared with aPar. "0" selects the CSV download and "1" the JSON result.
        /// </summary>
        private const string Index0 = "0";
        private const string Index1 = "1";

        [ImportingConstructor]
        public Ast12ActualData(ILatestFinalValueObjectService latestFinalValueObjectService, string host, IHttpClient httpClient)
        {
            LatestFinalValueObjectService = latestFinalValueObjectService;
            Host = host;
            HttpClient = httpClient;
        }

        /// <summary>
        /// aReload is not consulted, so every call fetches fresh data. An index other than "0" or
        /// "1" returns an empty string, the same value a failed fetch produces, so callers cannot
        /// tell the two cases apart.
        /// </summary>
        public override string Read(string aPar, bool aReload)
        {
            Logger.LogDebug($"[Ast12ActualData] (index: {aPar})");

            if (aPar.IsTheSameIgnoreCase(Index0))
                return DownloadActualDataAsCsv();
            if (aPar.IsTheSameIgnoreCase(Index1))
                return LoadLatestFinalValueObjectAsStruct();
            return String.Empty;
        }

        private string LoadLatestFinalValueObjectAsStruct()
        {
            try
            {
                // GetAwaiter().GetResult() blocks until the service finishes. It rethrows the
                // task's own exception rather than an AggregateException, so the logged message is
                // the real error.
                var restValue = LatestFinalValueObjectService.GetLatestFinalValueObject().GetAwaiter().GetResult();
                var latestFinalValue = LatestFinalValuesMapper.CreateFromRestApi(restValue);
                return JsonConvert.SerializeObject(latestFinalValue);
            }
            catch (Exception e)
            {
                Logger.LogError($"AST12ActualData.LoadLatestFinalValueObjectAsStruct->{e.Message}");
                return String.Empty;
            }
        }
        private string DownloadActualDataAsCsv()
        {
            try
            {
                // Result blocks on the download. A failure arrives wrapped in an
                // AggregateException, so the message logged below is that wrapper's message.
                var downloadBytesVorgabe = HttpClient
                    .GetByteArrayAsync(new Uri($"http://{Host}/ProcessData/FinalValuesDownload/Download?fileName=actual.csv",
                        UriKind.Absolute)).Result;
                var encoding = new UTF8Encoding();
                // The bytes are decoded as UTF-8 by GetString, which does not strip a byte order
                // mark. A leading BOM stays in the returned text as U+FEFF.
                return encoding.GetString(downloadBytesVorgabe);
            }
            catch (Exception ex)
            {
                Logger.LogError($"AST12ActualData.DownloadActualDataAsCsv->{ex.Message}");
                return String.Empty;
            }
        }
    }
}
