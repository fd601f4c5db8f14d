/*
 * Waits for the external PLC to select a program. Entry resets the PLC outputs, clears PartDone,
 * stops the stop-request monitor and starts watching for a finished selection. The selected number
 * must name an existing sequence that is valid for ExternalController mode and, when it has more
 * than one image, is covered by the message step licence. An accepted sequence becomes
 * ProcessModel.Sequence, is sent as an Industry 4.0 sequence start and leads to
 * PositionDetectionForPlc.
 */
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.EventHub.Industry40;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.ProgramSelection.Finished;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.Out;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Pks.WebApi.Domain.Sequences.Storage;
using Norlerex.Pks.WebApi.Domain.SequencesDbImages;

namespace Norlerex.Pks.WebApi.Process.Modes.PlcMode
{
    public class WaitForProgramSelection : IStateHandler, IAsyncEventConsumer<PlcProgrammSet>
    {
        private readonly ProcessModel ProcessModel;
        private readonly IExternalPlcOutput OutputPlc;
        private readonly ISequenceDbService SequenceDb;
        private readonly IAsyncEventPublisher EventPublisher;
        private readonly IPlcFinishedProgramSelectionEventSubscription PlcFinishedProgramSelectionEvent;
        private readonly ISystemStateEventHub SystemStateEvent;
        private readonly IPositionDetection PositionDetection;
        private readonly IActivatableModulesDb ActivatableModulesDb;
        private readonly StopRequestedFromPlc StopRequestedFromPlc;
        private readonly IIndustry40Sender Industry40ConcreteSender;
        private readonly ISequenceImagesService ImagesService;

        public WaitForProgramSelection(ProcessModel processModel, IExternalPlcOutput outputPlc, ISequenceDbService sequenceDb,
            IAsyncEventPublisher asyncEvent, IPlcFinishedProgramSelectionEventSubscription plcFinishedProgramSelectionEvent,
            ISystemStateEventHub systemStateEvent, IPositionDetection positionDetection,
                IActivatableModulesDb activatableModulesDb, StopRequestedFromPlc stopRequestedFromPlc, IIndustry40Sender industry40ConcreteSender,
            ISequenceImagesService imagesService)
        {
            ProcessModel = processModel;
            OutputPlc = outputPlc;
            SequenceDb = sequenceDb;
            EventPublisher = asyncEvent;
            PlcFinishedProgramSelectionEvent = plcFinishedProgramSelectionEvent;
            SystemStateEvent = systemStateEvent;
            PositionDetection = positionDetection;
            ActivatableModulesDb = activatableModulesDb;
            StopRequestedFromPlc = stopRequestedFromPlc;
            Industry40ConcreteSender = industry40ConcreteSender;
            ImagesService = imagesService;
        }

        public Task StateEnter()
        {
            OutputPlc.Reset();
            OutputPlc.SetPartDone(false);
            StopRequestedFromPlc.StopMonitor();
            PlcFinishedProgramSelectionEvent.StartMonitor();
            SystemStateEvent.NewStatusMessage(ProcessState.WaitForPlcProgramSelection, "WaitForPlcSelectProgramNumber");
            return Task.CompletedTask;
        }

        public Task LeaveState()
        {
            PlcFinishedProgramSelectionEvent.StopMonitor();
            return Task.CompletedTask;
        }

        public async Task HandleEvent(PlcProgrammSet eventMessage)
        {
            if (!ProcessModel.IsInState(this)) return;
            // Monitoring stops before validation. Each rejection restarts it with throttle; on
            // success it stays stopped.
            PlcFinishedProgramSelectionEvent.StopMonitor();
            var programm = SequenceDb.GetBySequenceNumber(eventMessage.Program);
            if (programm == null)
            {
                // All three rejections reply the same way: an error status, PartDone set to true
                // and a throttled monitor restart. Each leaves the process in this state so the
                // PLC can select again.
                SystemStateEvent.NewStatusMessage(ProcessState.Error, "NotExistingProgramNumberSelected");
                OutputPlc.SetPartDone(true);
                PlcFinishedProgramSelectionEvent.ReStartMonitorWithThrottle();
                return;
            }

            if (programm.SequenceIsValidForOperationMode != Pks.Services.Hardware.Settings.SequenceSettings.Model.OperatingMode.ExternalController)
            {
                SystemStateEvent.NewStatusMessage(ProcessState.Error, "InvalidOperatingMode");
                OutputPlc.SetPartDone(true);
                PlcFinishedProgramSelectionEvent.ReStartMonitorWithThrottle();
                return;
            }

            // SequenceIdentifier must have a value for any sequence found here.
            var imageCount = ImagesService.GetImageCount(programm.SequenceIdentifier.Value);
            // Only counts above one need the licence. Example: 1 image passes without it, 2 images
            // need HasMessageStepLicence.
            if (imageCount > 1 && !ActivatableModulesDb.HasMessageStepLicence())
            {
                SystemStateEvent.NewStatusMessage(ProcessState.Error, "ProcessMessageNoLicence");
                OutputPlc.SetPartDone(true);
                PlcFinishedProgramSelectionEvent.ReStartMonitorWithThrottle();
                return;
            }

            // On acceptance PartDone goes back to false and ProgrammOk to true before the sequence
            // is stored on the process model.
            OutputPlc.SetPartDone(false);
            OutputPlc.SetProgrammOk(true);
            ProcessModel.Sequence = programm;

            await Industry40ConcreteSender.StartOfSequence(ProcessModel);
            // The state switches before the current position is published, so
            // PositionDetectionForPlc is already active when that position arrives and can
            // evaluate it without waiting for the tool to move.
            await EventPublisher.Publish(new ChangeProcessState(typeof(PositionDetectionForPlc)));
            await EventPublisher.Publish(new NewPosition() {WorldPosition = PositionDetection.CurrentPosition});
        }
    }
}
