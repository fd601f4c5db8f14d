/*
 * Runs a background loop that, every 500 ms, reads the fieldbus inputs, mirrors their LED flags
 * onto the device LEDs and writes the read heartbeat value back to the bus. Start calls Stop to
 * cancel any running loop, then creates a fresh cancellation source and launches the loop with its
 * token. Stop cancels and disposes that source. The source and the lock are static, so all
 * instances share one loop control.
 */
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure.Heartbeat
{
    public class FieldbusIoService : IFieldbusIoService, IDisposable
    {
        /// <summary>
        /// Milliseconds waited before each read, passed to Task.Delay.
        /// </summary>
        public const int HeartbeatInterval = 500;

        private readonly IFieldBus FieldBus;
        private readonly ILedsOnDevice LedsOnDevice;

        private Task Task;
        private bool IsDisposed;
        private static readonly object lockObject = new object();

        private static CancellationTokenSource CancellationTokenSource { get; set; }

        /// <summary>
        /// Reports false while no cancellation source has been created yet.
        /// </summary>
        public static bool IsCancelRequested => CancellationTokenSource?.IsCancellationRequested ?? false;

        public FieldbusIoService(IFieldBus fieldBus, ILedsOnDevice ledsOnDevice)
        {
            FieldBus = fieldBus;
            LedsOnDevice = ledsOnDevice;
        }

        public void Start()
        {
            lock (lockObject)
            {
                // A heartbeat that is still running is stopped first, so only one loop runs.
                Stop();
                CancellationTokenSource = new CancellationTokenSource();
                Task = Task.Factory.StartNew(async token => await Heartbeat((CancellationToken)token), CancellationTokenSource.Token);
            }
        }

        private async Task Heartbeat(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                // Any exception from the delay, read, LED update or write is swallowed, so polling
                // goes on until cancellation. A cancelled delay throws here, and the loop
                // condition then ends the loop.
                try
                {
                    await Task.Delay(HeartbeatInterval, token);

                    // The inputs are read only after the delay, so the first read happens one
                    // interval after Start.
                    var inputs = await FieldBus.ReadInputs();
                    HandleLed(inputs);

                    await FieldBus.WriteHeartbeat(inputs.Heartbeat);

                }
                catch
                {

                }
            }
        }

        private void HandleLed(Fieldbus.Structs.FieldbusInputs inputs)
        {
            // The LEDs are cleared before being set, so a flag that turned false also turns its
            // LED off.
            LedsOnDevice.RemoveIoAndNio();
            LedsOnDevice.RemoveReady();

            if(inputs.IoLed) LedsOnDevice.SetIo();
            if(inputs.NioLed) LedsOnDevice.SetNio();
            if(inputs.ReadyLed) LedsOnDevice.SetReady();
        }

        public void Stop()
        {
            lock (lockObject)
            {
                try
                {
                    CancellationTokenSource?.Cancel();
                    CancellationTokenSource?.Dispose();
                }
                catch
                {

                }

                if (Task != null && Task.IsCanceled)
                    Task = null;
            }
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls, or calls with disposing false, return without doing anything.
            if (IsDisposed || !disposing)
                return;

            try
            {
                CancellationTokenSource?.Dispose();
                Task?.Dispose();
            }
            catch
            {

            }

            IsDisposed = true;
        }

        #endregion Implementation of IDisposable
    }
}
