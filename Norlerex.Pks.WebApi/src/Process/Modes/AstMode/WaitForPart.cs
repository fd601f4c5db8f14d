/*
 * State handler that waits for a part to be inserted. Entering shows a waiting status, stops the
 * part release monitor and starts the insert watch. A PartInserted event while this state is
 * current stops that watch and restarts the release monitor. It then locks the part if the
 * diagnostic settings ask for it and hands over to NextStepStepTypeDecision.
 */
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage.Services;
using Norlerex.Pks.WebApi.Domain.Settings.Ast;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartLocking;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor.Events.WaitForInsert;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.NextStepState;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode
{
    public class WaitForPart : IStateHandler, IAsyncEventConsumer<PartInserted>
    {
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly ProcessModel ProcessModel;
        private readonly NextStepStepTypeDecision NextStepStepTypeDecision;
        private readonly IPartPresentSensorEventPartInserted EventPartInserted;
        private readonly MonitorPartReleaseByPartSensor MonitorPartRelease;
        private readonly IDiagnosticSettingsServiceDb DiagnosticSettingsService;
        private readonly IPartLockService PartLockService;

        public WaitForPart(ISystemStateEventHub systemStateEventHub, ProcessModel processModel,
            NextStepStepTypeDecision nextStepStepTypeDecision, IPartPresentSensorEventPartInserted eventPartInserted,
            MonitorPartReleaseByPartSensor monitorPartRelease,
            IDiagnosticSettingsServiceDb diagnosticSettingsService, IPartLockService partLockService
        )
        {
            SystemStateEventHub = systemStateEventHub;
            ProcessModel = processModel;
            NextStepStepTypeDecision = nextStepStepTypeDecision;
            EventPartInserted = eventPartInserted;
            MonitorPartRelease = monitorPartRelease;
            DiagnosticSettingsService = diagnosticSettingsService;
            PartLockService = partLockService;
        }

        public Task StateEnter()
        {
            SystemStateEventHub.NewStatusMessage(ProcessState.WaitForPart,
                "ProcessWaitForPart", false);
            MonitorPartRelease
                .Stop(); //Wird der Motor im SS betrieben, das Teil entfernt und wir arbeiten weiter kann es sein, dass wir dedas Remove Signal nicht empfangen
            EventPartInserted.Start();
            return Task.CompletedTask;
        }

        public async Task HandleEvent(PartInserted eventMessage)
        {
            // Insert events are ignored unless this handler is the current state.
            if (!ProcessModel.IsInState(this))
                return;
            EventPartInserted.Stop();
            // The release monitor is restarted only once a part is present again, pairing with the
            // Stop on entry.
            MonitorPartRelease.ReStart();
            // The lock setting is read anew from the diagnostic settings for each insert.
            var shouldLockToolAfterPartSensor =
                DiagnosticSettingsService.GetDiagnosticSetting()
                    .LockToolAfterPartSensor;
            if (shouldLockToolAfterPartSensor)
            {
                PartLockService.Lock();
            }

            // The next state is chosen only after the optional lock has been applied.
            await NextStepStepTypeDecision.ChangeState();
        }

        /// <summary>
        /// Stopping here also covers leaving the state without a PartInserted event; after an
        /// insert the watch was already stopped.
        /// </summary>
        public Task LeaveState()
        {
            EventPartInserted.Stop();
            return Task.CompletedTask;
        }
    }
}
