/*
 * Polls an AST11 device over HTTP for its final-values CSV and turns the comma-separated record
 * into an AstResult attached to a SingleProcessResult. EnrichMe loops for about three seconds,
 * downloading through a new HttpClient on each pass. It hands new, non-empty content to
 * EnrichSingleProcessResult, which maps fixed column positions through SafeToString.SafeGet and
 * parses the timestamp with ParseDateTime. The static LastFile keeps the last content seen and is
 * shared by every instance, so matching content is skipped until it changes or an error resets it.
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
    public class Ast11Link
    {
        /// <summary>
        /// Format string in which {0} is replaced by AstSetting.RemoteAddress.
        /// </summary>
        readonly string Url = "http://{0}/cgi-bin/cgiread?site=13&dlfile=/mnt/mmc/finaldata/actual.csv";
        readonly ISystemMessageServiceDb SystemMessageServiceDb;
        /// <summary>
        /// Static, so all instances and calls share it. It is null before the first successful
        /// download and after any error, and null triggers a one-second pause before the next
        /// request.
        /// </summary>
        static string LastFile;

        public Ast11Link(ISystemMessageServiceDb systemMessageServiceDb)
        {
            SystemMessageServiceDb = systemMessageServiceDb;
        }
        public virtual async Task EnrichMe(SingleProcessResult singleProcessResult, AstSetting astSetting)
        {
            var startOfMethod = DateTime.Now;
            while(true)
            {
                try
                {
                    var durationOfRetries = DateTime.Now - startOfMethod;
                    // Uses the Seconds component of the elapsed time. At 3.2 s elapsed, Seconds is
                    // 3, so the loop ends, possibly without an AstResult having been set.
                    if(durationOfRetries.Seconds > 2)
                    {
                        break;
                    }
                    using (var httpClient = new HttpClient())
                    {
                        if (LastFile == null)
                        {
                            // Blocks the current thread for one second when no earlier content is
                            // known, which includes every pass after a caught exception.
                            Thread.Sleep(1000);
                        }
                        // A request that runs longer than two seconds throws, and the catch below
                        // handles it.
                        httpClient.Timeout = TimeSpan.FromSeconds(2);
                        var finalUrlString = string.Format(Url, astSetting.RemoteAddress);
                        var resultCsvBinary = await httpClient.GetByteArrayAsync(finalUrlString);
                        var result = Encoding.UTF8.GetString(resultCsvBinary);
                        // Only content that differs from LastFile and is not empty is parsed.
                        // Otherwise the loop polls again until the time limit.
                        if (LastFile.IsTheSameIgnoreCase(result) == false && string.IsNullOrEmpty(result) == false)
                        {
                            // Stored before parsing, so a parse failure still sets it until the
                            // catch puts it back to null.
                            LastFile = result;
                            EnrichSingleProcessResult(singleProcessResult, result);
                            if (string.IsNullOrEmpty(singleProcessResult.AstResult.AstResultCode))
                            {
                                // With an empty result code the loop keeps polling. Because
                                // LastFile now holds this content, an unchanged download is not
                                // parsed again.
                                continue;
                            }
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure clears LastFile and is logged as a system message, after which
                    // the loop retries until the time limit. This covers HTTP errors, timeouts and
                    // date or time text that ParseDateTime cannot read.
                    LastFile = null;
                    SystemMessageServiceDb.Insert(PossibleSystemMessageDbCreater.ForAstLink(e));
                }
            }
        }

        /// <summary>
        /// Columns 0 and 1 give the date and time, 3 the result code and 4 the process time. Torque
        /// and angle pairs sit at 6/7, 9/10 and 12/13, and the NOK values at 15/16. Columns 2, 5,
        /// 8, 11 and 14 are not read. A missing column gives an empty string, except that missing
        /// date or time text makes ParseDateTime throw.
        /// </summary>
        public static void EnrichSingleProcessResult(SingleProcessResult singleProcessResult, string result)
        {
            var splittetResult = result.Split(',');
            var astResult = new AstResult();
            var dateString = SafeToString.SafeGet(splittetResult, 0);
            var timeString = SafeToString.SafeGet(splittetResult, 1);
            astResult.StartedAt = ParseDateTime(dateString, timeString);
            astResult.AstResultCode = SafeToString.SafeGet(splittetResult, 3);
            astResult.ProcessTime = SafeToString.SafeGet(splittetResult, 4);
            astResult.Torque1 = SafeToString.SafeGet(splittetResult, 6);
            astResult.Angle1 = SafeToString.SafeGet(splittetResult, 7);
            astResult.Torque2 = SafeToString.SafeGet(splittetResult, 9);
            astResult.Angle2 = SafeToString.SafeGet(splittetResult, 10);
            astResult.Torque3 = SafeToString.SafeGet(splittetResult, 12);
            astResult.Angle3 = SafeToString.SafeGet(splittetResult, 13);
            astResult.TorqueNok = SafeToString.SafeGet(splittetResult, 15);
            astResult.AngleNok = SafeToString.SafeGet(splittetResult, 16);
            singleProcessResult.AddAstResult(astResult);
        }

        /// <summary>
        /// Reads a two-digit day at 0, month at 3 and four-digit year at 6, then hour, minute and
        /// second as two digits each at 0, 3 and 6 of the time. The separator characters are not
        /// checked. Text shorter than these positions makes Substring throw.
        /// </summary>
        static DateTime ParseDateTime(string date, string time)
        {
            var day = Convert.ToInt32(date.Substring(0, 2), CultureInfo.InvariantCulture); //14
            var month = Convert.ToInt32(date.Substring(3, 2), CultureInfo.InvariantCulture); //12
            var year = Convert.ToInt32(date.Substring(6, 4), CultureInfo.InvariantCulture); //2021
            var hour = Convert.ToInt32(time.Substring(0, 2), CultureInfo.InvariantCulture); //7
            var minute = Convert.ToInt32(time.Substring(3, 2), CultureInfo.InvariantCulture); //57
            var seconds = Convert.ToInt32(time.Substring(6, 2), CultureInfo.InvariantCulture); //03
            return new DateTime(year, month, day, hour, minute, seconds);
        }
    }
}
