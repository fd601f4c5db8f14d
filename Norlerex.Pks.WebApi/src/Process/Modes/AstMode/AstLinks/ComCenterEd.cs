/*
 * Polls a com center over HTTP for its current final-values file and turns the comma-separated
 * fields into an AstResult added to the caller's SingleProcessResult. EnrichMe runs the loop: it
 * fetches the file, compares it with the static LastFile, then parses it through
 * EnrichSingleProcessResult, which uses ParseDateTime. The loop stops once a parsed file carries a
 * result code or the time check breaks it. Request and parse exceptions are logged through
 * SystemMessageServiceDb, and the loop retries.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model;
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.AstLinks
{
    /// <summary>
    /// Fetches final values in local mode of the com center as one comma-separated line.
    /// </summary>
    public class ComCenterEd
    {
        readonly string Url = "http://{0}/cgi-bin/cgiread?site=fvalues&dlfile=/norlerex/finaldata/actual.csv";
        readonly ISystemMessageServiceDb SystemMessageServiceDb;
        /// <summary>
        /// Shared by every ComCenterEd instance and separate from Ast11Link's field of the same
        /// name. Null means no file is remembered, and it also triggers the one-second pause before
        /// a request.
        /// </summary>
        static string LastFile;

        public ComCenterEd(ISystemMessageServiceDb systemMessageServiceDb)
        {
            SystemMessageServiceDb = systemMessageServiceDb;
        }

        /// <summary>
        /// Same two-second polling and LastFile rules as the other links.
        /// </summary>
        public virtual async Task EnrichMe(SingleProcessResult singleProcessResult, AstSetting astSetting)
        {
            var startOfMethod = DateTime.Now;
            while(true)
            {
                try
                {
                    // Measured against a start time taken once per call, so retries and pauses all
                    // count toward the same window.
                    var durationOfRetries = DateTime.Now - startOfMethod;
                    if(durationOfRetries.Seconds > 2)
                    {
                        break;
                    }
                    using (var httpClient = new HttpClient())
                    {
                        if (LastFile == null)
                        {
                            Thread.Sleep(1000);
                        }
                        // Bounds a single request; a request that runs past it throws and ends up
                        // in the catch below.
                        httpClient.Timeout = TimeSpan.FromSeconds(2);
                        var finalUrlString = string.Format(Url, astSetting.RemoteAddress);
                        var resultCsvBinary = await httpClient.GetByteArrayAsync(finalUrlString);
                        var result = Encoding.UTF8.GetString(resultCsvBinary);
                        // An unchanged or empty file is ignored and the loop requests again.
                        if (LastFile.IsTheSameIgnoreCase(result) == false && string.IsNullOrEmpty(result) == false)
                        {
                            // Stored before parsing, so a file that parses without a result code
                            // is not handled a second time.
                            LastFile = result;
                            EnrichSingleProcessResult(singleProcessResult, result);
                            if (string.IsNullOrEmpty(singleProcessResult.AstResult.AstResultCode))
                            {
                                // Keeps polling; only a file that differs from the one just stored
                                // can break the loop.
                                continue;
                            }
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    // If parsing threw, this also discards the file stored above, so the same file
                    // is fetched and parsed again after the one-second pause.
                    LastFile = null;
                    SystemMessageServiceDb.Insert(PossibleSystemMessageDbCreater.ForAstLink(e));
                }
            }
        }

        /// <summary>
        /// Columns are fixed positions: 0 date, 1 time, 3 result code, 4 process time, then torque
        /// and angle at 9/13, 18/22, 27/31 and 36/40.
        /// </summary>
        public static void EnrichSingleProcessResult(SingleProcessResult singleProcessResult, string result)
        {
            // Splits the whole text; a line break stays inside whichever field it ends.
            var splittetResult = result.Split(',');
            var astResult = new AstResult();
            var dateString = SafeToString.SafeGet(splittetResult, 0);
            var timeString = SafeToString.SafeGet(splittetResult, 1);
            // A date or time that is too short or not numeric throws here, before AddAstResult, so
            // the result gets nothing from this file.
            astResult.StartedAt = ParseDateTime(dateString, timeString);
            astResult.AstResultCode = SafeToString.SafeGet(splittetResult, 3);
            astResult.ProcessTime = SafeToString.SafeGet(splittetResult, 4);
            astResult.Torque1 = SafeToString.SafeGet(splittetResult, 9);
            astResult.Angle1 = SafeToString.SafeGet(splittetResult, 13);
            astResult.Torque2 = SafeToString.SafeGet(splittetResult, 18);
            astResult.Angle2 = SafeToString.SafeGet(splittetResult, 22);
            astResult.Torque3 = SafeToString.SafeGet(splittetResult, 27);
            astResult.Angle3 = SafeToString.SafeGet(splittetResult, 31);
            astResult.TorqueNok = SafeToString.SafeGet(splittetResult, 36);
            astResult.AngleNok = SafeToString.SafeGet(splittetResult, 40);
            singleProcessResult.AddAstResult(astResult);
        }

        /// <summary>
        /// Expects dd.MM.yyyy and HH:mm:ss; shorter strings throw and are logged by the caller.
        /// </summary>
        static DateTime ParseDateTime(string date, string time)
        {
            // Separators are never checked, so "14/12/2021" parses the same as "14.12.2021".
            var day = Convert.ToInt32(date.Substring(0, 2), CultureInfo.InvariantCulture); //14
            var month = Convert.ToInt32(date.Substring(3, 2), CultureInfo.InvariantCulture); //12
            var year = Convert.ToInt32(date.Substring(6, 4), CultureInfo.InvariantCulture); //2021
            var hour = Convert.ToInt32(time.Substring(0, 2), CultureInfo.InvariantCulture); //7
            var minute = Convert.ToInt32(time.Substring(3, 2), CultureInfo.InvariantCulture); //57
            var seconds = Convert.ToInt32(time.Substring(6, 2), CultureInfo.InvariantCulture); //03
            // Values out of range, such as month 13, make the constructor throw.
            return new DateTime(year, month, day, hour, minute, seconds);
        }
    }
}
