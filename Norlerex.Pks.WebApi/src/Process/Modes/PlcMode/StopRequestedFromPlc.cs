/*
 * Watches on a background task for the external PLC to withdraw its program selection while a
 * sequence runs, and treats that as a stop request. StartMonitor cancels any earlier watch and
 * starts a loop that polls the input every 50 ms. When the selection is gone, the loop saves the
 * documentation, sets part done, clears program ok and returns the process to StartPartSelectMode
 * with the current sequence settings republished. PositionDetectionForPlc starts the watch and
 * PartFinishedWaitForProgramGoToLow stops it.
 */
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Events;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.LowLevel;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.Out;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.NextStepState;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;

namespace Norlerex.Pks.WebApi.Process.Modes.PlcMode
{
    public class StopRequestedFromPlc
    {
        private readonly IExternalPlcInput Input;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private readonly ProcessModel ProcessModel;
        private readonly IExternalPlcOutput ExternalPlcOutput;
        private readonly IProcessDocumentation ProcessDocumentation;

        /// <summary>
        /// Both belong to the current watch. Each StartMonitor replaces them, and StopMonitor
        /// cancels and clears them.
        /// </summary>
        private CancellationTokenSource CancellationToken; private Task Task;

        public StopRequestedFromPlc(IExternalPlcInput input, 
            IAsyncEventPublisher eventPublisher, 
            ProcessModel processModel, 
            IExternalPlcOutput externalPlcOutput, IProcessDocumentation processDocumentation)
        {
            Input = input;
            AsyncEventPublisher = eventPublisher;
            ProcessModel = processModel;
            ExternalPlcOutput = externalPlcOutput;
            ProcessDocumentation = processDocumentation;
        }

        public void StartMonitor()
        {
            StopMonitor();
            CancellationToken = new CancellationTokenSource();
            // The token is passed as the state argument of StartNew and cast back inside the
            // lambda, which is how the loop receives it.
            Task = Task.Factory.StartNew(async (token) => { await MonitorStateChange((CancellationToken)token); }, CancellationToken.Token);
        }

        private async Task MonitorStateChange(CancellationToken token)
        {
            // Cancellation is checked after each 50 ms sleep and throws, so a cancelled watch ends
            // at its next check instead of reaching the steps below.
            while (Input.IsSelectedProgramSet()) { Thread.Sleep(50); token.ThrowIfCancellationRequested(); }
            await ProcessDocumentation.Save();

            ExternalPlcOutput.SetPartDone(true);
            ExternalPlcOutput.SetProgrammOk(false);
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(StartPartSelectMode)));
            await AsyncEventPublisher.Publish(new SequenceSettingsChangedEvent(ProcessModel.SequenceSettingsDb));
        }

        public virtual void StopMonitor()
        {
            // Exceptions from Cancel and Dispose are swallowed, so calling this with no watch
            // running, or twice in a row, does nothing beyond clearing Task.
            try { CancellationToken?.Cancel(); CancellationToken?.Dispose(); } catch (System.Exception) { }
            if (Task != null && Task.IsCanceled) { Task.Dispose(); }
            Task = null;
        }
    }
}
