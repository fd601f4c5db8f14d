/*
 * Saves the controller's current curve data to a local file for the host. Save builds the download
 * address from the inherited Url value, DownloadMeasurement pulls the whole .rff file into memory,
 * and the BackupFileWriter made in the constructor over the injected file system writes those
 * bytes to the requested path. A failure in either the download or the write is logged and
 * reported as false, so callers only ever see true or false.
 */
using System;
using System.ComponentModel.Composition;
using System.IO.Abstractions;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.AST12.XP.Infrastructure;
using Norlerex.DCON.Server;
using Norlerex.Core.Base.DataAccess.Network.Http;

namespace Norlerex.ADSHttp.AST12.XP
{
    /// <summary>
    /// Downloads the controller's current curve data as an .rff file.
    /// </summary>
    [Export(typeof(IASTCurveData))]
    public class Ast12CurveData : ASTCurveData
    {
        private readonly IHttpClient HttpClient;
        private readonly BackupFileWriter BackupFileWriter;

        [ImportingConstructor]
        public Ast12CurveData(IFileSystem fileSystem, IHttpClient httpClient, string url)
        {
            HttpClient = httpClient;
            this.Url = url;
            BackupFileWriter = new BackupFileWriter(fileSystem);
        }
        /// <summary>
        /// The typ argument is not read, so the same actual.rff file is fetched whatever type is
        /// requested.
        /// </summary>
        public override bool Save(string sPath, uint typ) 
        {
            try
            {
                var url = new Uri($"http://{Url}/ProcessData/MeasurementsDownload/Download?fileName=actual.rff");
                var downloadedMeasurements = DownloadMeasurement(url);
                BackupFileWriter.WriteByteArrayToFile(sPath, downloadedMeasurements);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError($"AST12CurveData.Save->{ex.Message}");
                return false;
            }
        }
        /// <summary>
        /// Blocks until the whole file is in memory. Exceptions go unwrapped to Save, which logs
        /// them.
        /// </summary>
        private byte[] DownloadMeasurement(Uri uri)
        {
            return HttpClient.GetByteArrayAsync(uri).GetAwaiter().GetResult();
        }
    }
}
