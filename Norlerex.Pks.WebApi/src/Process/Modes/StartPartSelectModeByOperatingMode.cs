using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.WebApi.Domain.Sequences.Storage;
using Norlerex.Pks.WebApi.EventHub.Industry40;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode;
using Norlerex.Pks.WebApi.Process.Modes.FieldbusMode;
using Norlerex.Pks.WebApi.Process.Modes.PlcMode;

namespace Norlerex.Pks.WebApi.Process.Modes
{
    /// <summary>
    /// Starts the part in the operating mode of the sequence settings: the PLC selects the program,
    /// the fieldbus drives the tightening, or the device runs the active sequence itself.
    /// </summary>
    public class StartPartSelectModeByOperatingMode
    {
        private readonly ProcessModel ProcessModel;
        private readonly IAsyncEventPublisher EventPublisher;
        private readonly ISequenceDbService SequenceDb;
        private readonly StartingAstMode StartingAstMode;
        private readonly IIndustry40Sender Industry40Sender;
        private readonly ISystemStateEventHub SystemStateEventHub;

        public StartPartSelectModeByOperatingMode(ProcessModel processModel, IAsyncEventPublisher eventPublisher, ISequenceDbService sequenceDb,
            StartingAstMode startingAstMode, IIndustry40Sender industry40Sender, ISystemStateEventHub systemStateEventHub)
        {
            ProcessModel = processModel;
            EventPublisher = eventPublisher;
            SequenceDb = sequenceDb;
            StartingAstMode = startingAstMode;
            Industry40Sender = industry40Sender;
            SystemStateEventHub = systemStateEventHub;
        }

        public virtual async Task DecideNextState()
        {
            switch (ProcessModel.SequenceSettingsDb.OperatingMode)
            {
                case OperatingMode.ExternalController:
                    await EventPublisher.Publish(new ChangeProcessState(typeof(WaitForProgramSelection)));
                    return;
                case OperatingMode.Fieldbus:
                    await EventPublisher.Publish(new ChangeProcessState(typeof(FieldbusHandling)));
                    return;
            }

            var sequenceId = ProcessModel.SequenceSettingsDb.ActiveSequenceIdentifier;
            ProcessModel.Sequence = sequenceId == null ? null : SequenceDb.Get(sequenceId.Value);
            if (ProcessModel.Sequence == null)
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.Start, "SequenceIdDoesNotExist", false, null);
                return;
            }

            await Industry40Sender.StartOfSequence(ProcessModel);
            await StartingAstMode.Start();
        }
    }
}
