/*
 * Polls a device's cgi endpoint for a comma-separated final-values file and raises an event for
 * each changed result, for several legacy connection types. Start picks one of two download URLs
 * by connection type, reads a baseline, then launches StartMe in the background. StartMe
 * repeatedly fetches the file and passes new content to PublishNewData. PublishNewData reads
 * fields at positions that depend on the connection type and publishes an IoCommand or a
 * NioCommand. Stop and Dispose cancel the shared token source to end polling.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic.Events;

namespace Norlerex.OperatorGuidance.Services.Logic.DeviceLink.AstLegacy
{
    public class AstLegacyPortLink : IDeviceLink
    {
        #region Fields
        private readonly IUserConfiguration UserConfiguration;
        private readonly IEventPublisher EventPublisher;
        private readonly ITranslationService TranslationService;
        /// <summary>
        /// Default URL, used for every connection type except NetworkComcenterEd.
        /// </summary>
        private readonly string Url = "http://{0}/cgi-bin/cgiread?site=13&dlfile=/mnt/mmc/finaldata/actual.csv";
        /// <summary>
        /// Used only when ConnectionTypeToUse is NetworkComcenterEd; {0} is replaced with the IP
        /// address.
        /// </summary>
        private readonly string UrlComCenter = "http://{0}/cgi-bin/cgiread?site=fvalues&dlfile=/norlerex/finaldata/actual.csv";
        private string ComponentSerialNumber;
        private CancellationTokenSource CancelToken = null;
        /// <summary>
        /// Starts empty. A failed baseline read in Start leaves it unchanged, so after a restart it
        /// may still hold bytes from the previous run.
        /// </summary>
        private byte[] OldData = new byte[] { };
        private Uri FinalUrl;
        #endregion

        #region Constructor
        public AstLegacyPortLink(IUserConfiguration userConfiguration, IEventPublisher eventPublisher, ITranslationService translationService)
        {
            UserConfiguration = userConfiguration;
            EventPublisher = eventPublisher;
            TranslationService = translationService;
        }
        #endregion

        #region Methods
        public void Start(string componentSerialNumber, string ipAddress)
        {
            // A null or empty address throws a translated message before any field is set.
            if (string.IsNullOrEmpty(ipAddress))
            {
                var exceptionMessage = TranslationService.Translate("NoIPAdress");
                throw new ArgumentNullException(ipAddress, exceptionMessage);
            }
            ComponentSerialNumber = componentSerialNumber;
            CancelToken = new CancellationTokenSource();
            var url = string.Format(Url, ipAddress);
            // NetworkComcenterEd reads from a different path, so it overrides the default URL
            // before the URI is built.
            if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkComcenterEd)
            {
                url = string.Format(UrlComCenter, ipAddress);
            }
            FinalUrl = new Uri(url, UriKind.Absolute);

            // One-second baseline read: the file already on the device when Start runs is stored
            // and not published.
            using (var ensureAstIsReady = new HttpClient())
            {
                ensureAstIsReady.Timeout = new TimeSpan(0, 0, 0, 1);
                try
                {
                    OldData = ensureAstIsReady.GetByteArrayAsync(FinalUrl).GetAwaiter().GetResult();
                }
                catch 
                {
                }
            }
            Task.Run(() => StartMe(CancelToken.Token), CancelToken.Token);
        }

        private async Task StartMe(CancellationToken cancellationToken)
        {
            // This client lives as long as the loop and is disposed only when cancellation is
            // seen.
            var httpClient = new HttpClient();
            httpClient.Timeout = new TimeSpan(0, 0, 0, 1);

            while (true)
            {
                try
                {
                    // Cancellation also ends Task.Delay with an exception. The catch swallows it,
                    // and the next pass stops here.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        httpClient.Dispose();
                        break;
                    }

                    var content = await httpClient.GetByteArrayAsync(FinalUrl);
                    var result = Encoding.UTF8.GetString(content);

                    // Replies containing <html count as error pages and are skipped without
                    // updating OldData.
                    var isHtmlErrorPage = result.Contains("<html");
                    // There is no length check here, so an empty reply that differs from OldData
                    // is stored and passed to PublishNewData.
                    if (!isHtmlErrorPage && !OldData.SequenceEqual(content))
                    {
                        OldData = content;
                        PublishNewData(content);
                    }

                    // This pause is skipped whenever the request or parsing throws, so a failing
                    // device is asked again immediately.
                    await Task.Delay(UserConfiguration.PoolingTimeInMilliseconds, cancellationToken);
                }
                catch
                {
                }
            }
        }

        private void PublishNewData(byte[] content)
        {
            var newData = Encoding.UTF8.GetString(content);
            // The whole content is split on commas without first splitting into lines, so indexes
            // count across the entire file.
            var fields = newData.Split(',');
            // Sequence, status and duration are read from positions 2, 3 and 4 for every
            // connection type.
            var sequence = SafeToString.SafeGet(fields, 2);
            var status = SafeToString.SafeGet(fields, 3);
            var duration = SafeToString.SafeGet(fields, 4);
            // Default torque and angle pairs are at positions 6/7, 9/10 and 12/13; they apply to
            // NetworkAst11 and NetworkAst5.
            var torqueMain = SafeToString.SafeGet(fields, 6);
            var angleMain = SafeToString.SafeGet(fields, 7);
            var torque2 = SafeToString.SafeGet(fields, 9);
            var angle2 = SafeToString.SafeGet(fields, 10);
            var torque3 = SafeToString.SafeGet(fields, 12);
            var angle3 = SafeToString.SafeGet(fields, 13);

            // NetworkComcenterEd and NetworkAst40 share a layout with the pairs at 9/13, 18/22 and
            // 27/31, replacing the defaults read above.
            if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkComcenterEd)
            {
                torqueMain = SafeToString.SafeGet(fields, 9);
                angleMain = SafeToString.SafeGet(fields, 13);
                torque2 = SafeToString.SafeGet(fields, 18);
                angle2 = SafeToString.SafeGet(fields, 22);
                torque3 = SafeToString.SafeGet(fields, 27);
                angle3 = SafeToString.SafeGet(fields, 31);
            }
            else if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst40)
            {
                torqueMain = SafeToString.SafeGet(fields, 9);
                angleMain = SafeToString.SafeGet(fields, 13);
                torque2 = SafeToString.SafeGet(fields, 18);
                angle2 = SafeToString.SafeGet(fields, 22);
                torque3 = SafeToString.SafeGet(fields, 27);
                angle3 = SafeToString.SafeGet(fields, 31);
            }

            // A sequence equal to the configured ReleaseProgrammNr raises no event, although the
            // loop has already stored the content in OldData.
            if (UserConfiguration.ReleaseProgrammNr.IsTheSameIgnoreCase(sequence))
            {
                return;
            }

            // Status "0" produces an IoCommand; any other value, including a missing one, produces
            // a NioCommand with the same fields.
            var isOk = status.IsTheSameIgnoreCase("0");
            if (isOk)
            {
                var command = new IoCommand();
                command.Torque = torqueMain;
                command.Angle = angleMain;
                command.Torque2 = torque2;
                command.Angle2 = angle2;
                command.Torque3 = torque3;
                command.Angle3 = angle3;
                command.SerialNumber = ComponentSerialNumber;
                command.SequenceNumber = sequence;
                command.Duration = duration;
                EventPublisher.Publish(command);
            }
            else
            {
                var command = new NioCommand();
                command.Torque = torqueMain;
                command.Angle = angleMain;
                command.Torque2 = torque2;
                command.Angle2 = angle2;
                command.Torque3 = torque3;
                command.Angle3 = angle3;
                command.SerialNumber = ComponentSerialNumber;
                command.SequenceNumber = sequence;
                command.Duration = duration;
                EventPublisher.Publish(command);
            }
        }

        /// <summary>
        /// Cancels the polling loop and clears the source; the null checks make a call before
        /// Start, or a repeated call, do nothing.
        /// </summary>
        public void Stop()
        {
            CancelToken?.Cancel();
            CancelToken?.Dispose();
            CancelToken = null;
        }
        #endregion

        /// <summary>
        /// Handles four connection types: NetworkAst11, NetworkAst5, NetworkComcenterEd and
        /// NetworkAst40.
        /// </summary>
        public bool ShouldStart()
        {
            if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst11) return true;
            else if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst5) return true;
            else if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkComcenterEd) return true;
            else if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst40) return true;
            else return false;
        }

        #region Dispose
        private bool Disposed;

        /// <summary>
        /// On the first call with disposing true, cancels and disposes the token source; later
        /// calls only set the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.Disposed)
            {
                if (disposing)
                {
                    CancelToken?.Cancel();
                    CancelToken?.Dispose();
                }
            }
            this.Disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
