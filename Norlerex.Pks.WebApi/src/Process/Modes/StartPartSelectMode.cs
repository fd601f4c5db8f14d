using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Events;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.BarCode;

namespace Norlerex.Pks.WebApi.Process.Modes
{
    /// <summary>
    /// Entry state of every part: takes the sequence settings, clears the data of the last part and
    /// waits for a barcode when the scanner is active, otherwise starts the mode the settings name.
    /// </summary>
    public class StartPartSelectMode : IStateHandler, IAsyncEventConsumer<SequenceSettingsChangedEvent>
    {
        private readonly ProcessModel ProcessModel;
        private readonly IAsyncEventPublisher EventPublisher;
        private readonly StartPartSelectModeByOperatingMode StartByOperatingMode;

        public StartPartSelectMode(ProcessModel processModel, IAsyncEventPublisher eventPublisher, StartPartSelectModeByOperatingMode startByOperatingMode)
        {
            ProcessModel = processModel;
            EventPublisher = eventPublisher;
            StartByOperatingMode = startByOperatingMode;
        }

        public Task StateEnter() => Task.CompletedTask;

        public Task LeaveState() => Task.CompletedTask;

        /// <summary>
        /// Sent at start, after each part and whenever the settings are saved: the running state is
        /// left and part selection starts again with the new settings.
        /// </summary>
        public async Task HandleEvent(SequenceSettingsChangedEvent eventMessage)
        {
            await ProcessModel.Clear();
            ProcessModel.SequenceSettingsDb = eventMessage.ChangedItem;
            await ProcessModel.HandleEvent(new ChangeProcessState(typeof(StartPartSelectMode)));

            if (ProcessModel.SequenceSettingsDb.IsBarCodeScannerActive)
            {
                await EventPublisher.Publish(new ChangeProcessState(typeof(ScanBarCode)));
                return;
            }

            await StartByOperatingMode.DecideNextState();
        }
    }
}
