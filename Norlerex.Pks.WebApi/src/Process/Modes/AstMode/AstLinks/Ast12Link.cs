/*
 * Polls an AST12 device over HTTP for its final-values CSV, made of a header line and a value line
 * separated by semicolons, and turns it into an AstResult on a SingleProcessResult. EnrichMe uses
 * the same retry loop as Ast11Link: about three seconds, a new HttpClient each pass, and a static
 * LastFile shared by every instance so unchanged content is skipped. EnrichSingleProcessResult
 * finds each field by header tag through GetValue rather than by fixed position, then parses the
 * timestamp, milliseconds included, with ParseDateTime.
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
    public class Ast12Link
    {
        /// <summary>
        /// Format string in which {0} is replaced by AstSetting.RemoteAddress.
        /// </summary>
        readonly string Url = "http://{0}/ProcessData/FinalValuesDownload/Download?fileName=actual.csv";
        readonly ISystemMessageServiceDb SystemMessageServiceDb;
        /// <summary>
        /// Static and shared by all instances. It is null before the first download and after any
        /// error, and null triggers a one-second pause before the next request.
        /// </summary>
        static string LastFile;

        public Ast12Link(ISystemMessageServiceDb systemMessageServiceDb)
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
                    // Compares the Seconds component of the elapsed time. At 3.2 s elapsed,
                    // Seconds is 3, so polling stops, possibly without a result.
                    if(durationOfRetries.Seconds > 2)
                    {
                        break;
                    }
                    using (var httpClient = new HttpClient())
                    {
                        if (LastFile == null)
                        {
                            // Blocks the current thread for one second when no earlier content is
                            // known, including after each caught exception.
                            Thread.Sleep(1000);
                        }
                        httpClient.Timeout = TimeSpan.FromSeconds(2);
                        var finalUrlString = string.Format(Url, astSetting.RemoteAddress);
                        var resultCsvBinary = await httpClient.GetByteArrayAsync(finalUrlString);
                        var result = Encoding.UTF8.GetString(resultCsvBinary);
                        // Only changed, non-empty content is parsed. An unchanged download falls
                        // through and the loop polls again.
                        if (LastFile.IsTheSameIgnoreCase(result) == false && string.IsNullOrEmpty(result) == false)
                        {
                            LastFile = result;
                            // Splits on each character of Environment.NewLine and drops empty
                            // pieces, so the first two non-empty lines are taken as headers and
                            // values. With fewer than two lines the index throws, and the catch
                            // handles it. A trailing carriage return left in a value is trimmed
                            // later by SafeGet.
                            var splittedResult = result.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                            var firstLine = splittedResult[0].Split(';');
                            var secondline = splittedResult[1].Split(';');
                            EnrichSingleProcessResult(singleProcessResult, firstLine, secondline);
                            if (string.IsNullOrEmpty(singleProcessResult.AstResult.AstResultCode))
                            {
                                // An empty result code keeps the loop polling. Since LastFile
                                // already holds this content, it is parsed again only if it
                                // changes.
                                continue;
                            }
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure clears LastFile so the next pass pauses first, and is logged as
                    // a system message. Failures include HTTP errors, timeouts, too few lines and
                    // unreadable date or time text.
                    LastFile = null;
                    SystemMessageServiceDb.Insert(PossibleSystemMessageDbCreater.ForAstLink(e));
                }
            }
        }

        /// <summary>
        /// Looks each value up by header tag, so the device's column order may vary. For example,
        /// #004 gives the result code and #010 and #014 the first torque and angle. A missing tag
        /// gives an empty string, but a missing #001 or #002 makes ParseDateTime throw.
        /// </summary>
        public static void EnrichSingleProcessResult(SingleProcessResult singleProcessResult, string[] firstLine, string[] secondline)
        {
            var astResult = new AstResult();
            var date = GetValue("#001", firstLine, secondline);
            var time = GetValue("#002", firstLine, secondline);
            astResult.StartedAt = ParseDateTime(date, time);
            astResult.AstResultCode = GetValue("#004", firstLine, secondline);
            astResult.ProcessTime = GetValue("#005", firstLine, secondline);
            astResult.Torque1 = GetValue("#010", firstLine, secondline);
            astResult.Angle1 = GetValue("#014", firstLine, secondline);
            astResult.Torque2 = GetValue("#019", firstLine, secondline);
            astResult.Angle2 = GetValue("#023", firstLine, secondline);
            astResult.Torque3 = GetValue("#028", firstLine, secondline);
            astResult.Angle3 = GetValue("#032", firstLine, secondline);
            astResult.TorqueNok = GetValue("#037", firstLine, secondline);
            astResult.AngleNok = GetValue("#041", firstLine, secondline);
            singleProcessResult.AddAstResult(astResult);
        }

        /// <summary>
        /// Returns the value under the first header that starts with the tag, ignoring case. For
        /// example, headers ["#003 x", "#004 y"] with values ["5", "9"] give "9" for #004, found at
        /// index 1. The value goes through SafeGet, so a short value line gives empty text, and an
        /// unmatched tag also gives empty text.
        /// </summary>
        static string GetValue(string matchesString, string[] firstLine, string[] secondline)
        {
            for (int i = 0; i < firstLine.Length; i++)
            {
                var valueOfIndex = firstLine[i];
                if(valueOfIndex.StartsWith(matchesString, StringComparison.CurrentCultureIgnoreCase))
                {
                    return SafeToString.SafeGet(secondline, i);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads a four-digit year at 0, month at 5 and day at 8 of the date. From the time it
        /// reads hour, minute and second at 0, 3 and 6, plus three millisecond digits at 9. The
        /// time text therefore needs at least 12 characters; shorter text throws, and EnrichMe
        /// catches it.
        /// </summary>
        static DateTime ParseDateTime(string date, string time)
        {
            var year = Convert.ToInt32(date.Substring(0, 4), CultureInfo.InvariantCulture); //2021
            var month = Convert.ToInt32(date.Substring(5, 2), CultureInfo.InvariantCulture); //12
            var day = Convert.ToInt32(date.Substring(8, 2), CultureInfo.InvariantCulture); //14
            var hour = Convert.ToInt32(time.Substring(0, 2), CultureInfo.InvariantCulture); //7
            var minute = Convert.ToInt32(time.Substring(3, 2), CultureInfo.InvariantCulture); //57
            var seconds = Convert.ToInt32(time.Substring(6, 2), CultureInfo.InvariantCulture); //03
            var milliseconds = Convert.ToInt32(time.Substring(9, 3), CultureInfo.InvariantCulture); //123
            return new DateTime(year, month, day, hour, minute, seconds, milliseconds);
        }
    }
}
