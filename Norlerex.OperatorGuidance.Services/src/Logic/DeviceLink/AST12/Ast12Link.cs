/*
 * Polls a device's web endpoint for a CSV file of final values and turns each changed result into
 * an event. Start checks the address and builds the download URI. It reads the current file once
 * as a baseline, then launches StartMe on a background task. StartMe fetches the file every
 * polling interval and passes content that differs from the last accepted bytes to PublishNewData.
 * PublishNewData parses the second line and publishes either an IoCommand or a NioCommand. Stop
 * and Dispose cancel the shared CancellationTokenSource, which ends the loop.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic.Events;
using Norlerex.OperatorGuidance.Services.Logic.DeviceLink.AstLegacy;
using System.Net.Http;


namespace Norlerex.OperatorGuidance.Services.Logic.DeviceLink.AST12
{
    public class Ast12Link : IDeviceLink
    {
        #region Fields
        private readonly IUserConfiguration UserConfiguration;
        private readonly IEventPublisher EventPublisher;
        private readonly ITranslationService TranslationService;
        /// <summary>
        /// Start replaces {0} with the given IP address; the result must form an absolute URI, or
        /// the Uri constructor in Start throws.
        /// </summary>
        private readonly string Url = "http://{0}/ProcessData/FinalValuesDownload/Download?fileName=actual.csv";
        private string ComponentSerialNumber;
        private CancellationTokenSource CancelToken = null;
        /// <summary>
        /// Holds the bytes of the last accepted file. A reply is published only when it differs
        /// from these bytes, so an unchanged file is published at most once.
        /// </summary>
        private byte[] OldData;
        /// <summary>
        /// Set in Start and read by every pass of the polling loop.
        /// </summary>
        private Uri FinalUrl;
        #endregion

        #region Constructor
        public Ast12Link(IUserConfiguration userConfiguration, IEventPublisher eventPublisher, ITranslationService translationService, ConfigurationService configurationService)
        {
            UserConfiguration = userConfiguration;
            EventPublisher = eventPublisher;
            TranslationService = translationService;
        }
        #endregion

        #region Methods
        public void Start(string componentSerialNumber, string ipAddress)
        {
            // A null or empty address throws a translated message before any field is changed.
            if (string.IsNullOrEmpty(ipAddress))
            {
                var exceptionMessage = TranslationService.Translate("NoIPAdress");
                throw new ArgumentNullException(ipAddress, exceptionMessage);
            }
            ComponentSerialNumber = componentSerialNumber;
            CancelToken = new CancellationTokenSource();
            var url = string.Format(Url, ipAddress);
            FinalUrl = new Uri(url, UriKind.Absolute);
            // The baseline read uses a one-second timeout. Whatever result already sits on the
            // device when Start runs becomes OldData, so it is not published.
            using (var ensureAstIsReady = new HttpClient())
            {
                ensureAstIsReady.Timeout = new TimeSpan(0, 0, 0, 1);
                try
                {
                    OldData = ensureAstIsReady.GetByteArrayAsync(FinalUrl).GetAwaiter().GetResult();
                }
                catch
                {
                    // If the device cannot be reached or the timeout expires, the baseline is
                    // empty, so the first non-empty reply will be published.
                    OldData = new byte[0];
                }
            }
            // The loop is started and not awaited, so Start returns at once and errors inside the
            // loop surface only through the loop's own catch.
            Task.Run(() => StartMe(CancelToken.Token), CancelToken.Token);
        }

        private async Task StartMe(CancellationToken cancellationToken)
        {
            var httpClient = new HttpClient();
            httpClient.Timeout = new TimeSpan(0, 0, 0, 1);

            // The loop leaves only through the break below, once the token is cancelled.
            while (true)
            {
                try
                {
                    // The token is checked at the start of each pass. Cancelling also interrupts
                    // Task.Delay; that exception is swallowed below, so the next pass reaches this
                    // check and disposes the client.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        httpClient.Dispose();
                        break;
                    }

                    var content = await httpClient.GetByteArrayAsync(FinalUrl);
                    var result = Encoding.UTF8.GetString(content);

                    // Any reply containing <html is treated as an error page; it is neither
                    // published nor stored in OldData.
                    var isHtmlErrorPage = result.Contains("<html");
                    // Empty replies are skipped as well. For example, with baseline bytes A, the
                    // replies A, A, B, B publish once, on the first B.
                    if (!isHtmlErrorPage && !OldData.SequenceEqual(content) && content.Length != 0)
                    {
                        OldData = content;
                        PublishNewData(content);
                    }

                    // When the request or the parsing throws, this pause is skipped, so the next
                    // request follows immediately.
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
            // Splitting on both CR and LF and removing empty entries means CRLF endings leave no
            // blank entries, so index 1 is the second non-empty line.
            var lines = newData.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            var resultLine = lines[1]; // 0-index based
            // Fields are separated by ';'. Positions 2, 3 and 4 hold sequence, status and
            // duration, and the pairs 9/10, 12/13 and 15/16 hold torque and angle.
            var fields = resultLine.Split(';');
            var sequence = SafeToString.SafeGet(fields, 2);
            var status = SafeToString.SafeGet(fields, 3);
            var duration = SafeToString.SafeGet(fields, 4);
            var torqueMain = SafeToString.SafeGet(fields, 9);
            var angleMain = SafeToString.SafeGet(fields, 10);
            var torque2 = SafeToString.SafeGet(fields, 12);
            var angle2 = SafeToString.SafeGet(fields, 13);
            var torque3 = SafeToString.SafeGet(fields, 15);
            var angle3 = SafeToString.SafeGet(fields, 16);

            // A result whose sequence matches the configured ReleaseProgrammNr raises no event,
            // although the loop has already stored it as OldData.
            if (UserConfiguration.ReleaseProgrammNr.IsTheSameIgnoreCase(sequence))
            {
                return;
            }

            // Status "0" produces an IoCommand; any other value produces a NioCommand carrying the
            // same fields.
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
        /// Cancels the loop and clears the source. Calling it before Start, or a second time, does
        /// nothing because of the null checks.
        /// </summary>
        public void Stop()
        {
            CancelToken?.Cancel();
            CancelToken?.Dispose();
            CancelToken = null;
        }
        #endregion

        /// <summary>
        /// Selects this link only when the connection type is NetworkAst12.
        /// </summary>
        public bool ShouldStart()
        {
            if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst12) return true;
            else return false;
        }

        #region Dispose
        private bool Disposed;

        /// <summary>
        /// On the first call with disposing true, cancels and disposes the token source; later
        /// calls only set the flag again.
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
