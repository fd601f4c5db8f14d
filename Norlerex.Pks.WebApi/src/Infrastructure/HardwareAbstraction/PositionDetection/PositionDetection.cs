/*
 * Polls three analog channels in a background loop, applies temperature compensation to each
 * reading to build a WorldPosition, and announces positions that differ enough from the last
 * announced one. Start launches the loop after an initial wait. Each pass calls
 * GetCurrentWorldPosition and stores the result in CurrentPosition. When EqualsWorldCoordinate
 * reports a difference beyond the configured digit threshold, the pass publishes a NewPosition
 * event and forwards the position to PositionChangedEventHub. CurrentPosition is updated on every
 * successful read, even when nothing is published.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage.Services;
using Norlerex.Pks.WebApi.EventHub.HardwareEvents;
using Norlerex.Pks.WebApi.Infrastructure.Configuration.AppSettings;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AnalogInput;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.TemperatureMeasurement;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection
{
    public sealed class PositionDetection : IPositionDetection
    {
        private readonly IAnalogInputs                AnalogInputs;
        private readonly ITemperatureCompensation     TemperatureCompensation;
        private readonly IAsyncEventPublisher         AsyncEventPublisher;
        private readonly IDiagnosticSettingsServiceDb DiagnosticSettingsService;
        private readonly PositionChangedEventHub      PositionChangedEventHub;
        private readonly int                          AnalogReadIntervalInMilliseconds;

        /// <summary>
        /// Starts as a default WorldPosition, so callers that read it before the first successful
        /// poll get that default rather than null.
        /// </summary>
        public WorldPosition CurrentPosition { get; private set; } = new WorldPosition();

        public PositionDetection(PositionChangedEventHub      positionChangedEventHub,
                                 IAnalogInputs                analogInputs,
                                 ITemperatureCompensation     temperatureCompensation,
                                 IAppSettingsConfiguration    appSettingsConfiguration,
                                 IAsyncEventPublisher         asyncEventPublisher,
                                 IDiagnosticSettingsServiceDb diagnosticSettingsService)
        {
            PositionChangedEventHub          = positionChangedEventHub;
            AnalogInputs                     = analogInputs;
            TemperatureCompensation          = temperatureCompensation;
            AsyncEventPublisher              = asyncEventPublisher;
            DiagnosticSettingsService        = diagnosticSettingsService;
            // Read once here, so changing the setting later does not affect a running loop.
            AnalogReadIntervalInMilliseconds = appSettingsConfiguration.AnalogReadIntervalInMilliseconds;
        }
        
        /// <summary>
        /// Each call launches a separate loop that never exits.
        /// </summary>
        public void Start()
        {
            Task.Factory.StartNew(async () =>
            {
                // Thread.Sleep blocks the thread running this delegate for the whole start-up wait
                // before the first read.
                Thread.Sleep(PoolingTimes.WaitForPoolingAfterStart);
                // Fetched once, so the notification threshold stays fixed for the lifetime of the
                // loop.
                var diagnosticSetting = DiagnosticSettingsService.GetDiagnosticSetting();
                // The first reading is published only if it differs from this default position by
                // more than the threshold.
                var oldPosition = new WorldPosition();

                while (true) 
                {
                    // Any exception is swallowed, and the loop waits the read interval before
                    // the next read.
                    try
                    {

                        var newPosition = await GetCurrentWorldPosition();
                        CurrentPosition = newPosition;
                        
                        // The comparison is against the last published position, not the previous
                        // read, so slow drift adds up until it crosses the threshold and is then
                        // announced.
                        if (!newPosition.EqualsWorldCoordinate(oldPosition, diagnosticSetting.DigitsDifferenceBetweenNotification))
                        {
                            await AsyncEventPublisher.Publish(new NewPosition
                            {
                                WorldPosition = newPosition
                            });
                            
                            PositionChangedEventHub.HandleEvent(newPosition);
                            
                            // Updated only after publishing, which keeps the comparison tied to
                            // the last announced position.
                            oldPosition = newPosition;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    await Task.Delay(AnalogReadIntervalInMilliseconds);
                }
            });
        }
        
        /// <summary>
        /// Reads the three channels one after another. Each value is compensated with the current
        /// temperature.
        /// </summary>
        public async Task<WorldPosition> GetCurrentWorldPosition()
        {
            // The three reads are awaited one after another, so X, Y and Z are sampled at slightly
            // different moments.
            var xValue = await AnalogInputs.ReadAnalogInput(AnalogInputChannels.AnalogIn0_XValue, false);
            var yValue = await AnalogInputs.ReadAnalogInput(AnalogInputChannels.AnalogIn1_YValue, false);
            var zValue = await AnalogInputs.ReadAnalogInput(AnalogInputChannels.AnalogIn2_ZValue, false);

            var compensatedX = TemperatureCompensation.CalculateCompensatedDigitValue(xValue);
            var compensatedY = TemperatureCompensation.CalculateCompensatedDigitValue(yValue);
            var compensatedZ = TemperatureCompensation.CalculateCompensatedDigitValue(zValue);
            
            return new WorldPosition
            {
                X = compensatedX,
                Y = compensatedY,
                Z = compensatedZ
            };
        }
    }
}
