/*
 * Drives the tightening step of AST mode. Entering it arms the tightening-finished watcher, locks
 * the part, clears the ready and result LEDs and shows a waiting message. When the tool reports
 * completion, HandleEvent stops the watcher, switches the process to ProcessingResult and hands it
 * the same event. Leaving the state stops the watcher and calls StartFreigabe on the tool control.
 * ProcessModel is shared with the other state handlers and decides, through IsInState, whether an
 * event is acted upon.
 */
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Finished;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.LowLevel;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartLocking;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage.Services;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode
{
    public sealed class Processing : IStateHandler, IAsyncEventConsumer<AstScrewdrivingFinishedEvent>
    {
        private readonly ProcessModel ProcessModel;
        private readonly IAstControl                     AstControl;
        private readonly IAstFinishedEventSubscription EventSubscription;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly ILedsOnDevice LedsOnDevice;
        private readonly IPartLockService PartLockService;
        private readonly ProcessingResult ProcessingResult;
        private readonly IDiagnosticSettingsServiceDb DiagnosticSettings;

        public Processing(                                          
                                       ProcessModel                       processModel,
                                       IAstControl                     astControl,
                                       IAstFinishedEventSubscription eventSubscription,
                                       IAsyncEventPublisher            asyncEventPublisher,
                                       ISystemStateEventHub            systemStateEventHub,
                                       ILedsOnDevice                   ledsOnDevice,
                                       IPartLockService                partLockService,
                                       ProcessingResult                processingResult,
                                       IDiagnosticSettingsServiceDb diagnosticSettings
            )                                                           
        {                                                              
            ProcessModel                                       = processModel;
            AstControl                     = astControl;
            EventSubscription = eventSubscription;
            AsyncEventPublisher            = asyncEventPublisher;
            SystemStateEventHub            = systemStateEventHub;
            LedsOnDevice = ledsOnDevice;
            PartLockService = partLockService;
            ProcessingResult = processingResult;
            DiagnosticSettings = diagnosticSettings;
        }
        public Task StateEnter()
        {
            EventSubscription.StartMonitorTighteningFinishing();
            
            // A diagnostic setting decides whether StartFreigabe is also called on entering;
            // without it, StartFreigabe is called only in LeaveState.
            var diagnosticSetting = DiagnosticSettings.GetDiagnosticSetting();
            if (diagnosticSetting.SetStartReleaseAfterStartTightening)
            {
                AstControl.StartFreigabe();
            }
            
            // The part stays locked for the tightening; this class issues no unlock.
            PartLockService.Lock();
            
            LedsOnDevice.RemoveReady();
            LedsOnDevice.RemoveIoAndNio();

            // A repair shows a different status key from a normal tightening. Both variants carry
            // the current step index.
            if (ProcessModel.IsRepairingInProgress)
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.Processing, "ProcessWaitTighteningFinishingForRepair", false, ProcessModel.IndexOfCurrentStep);
            }
            else
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.Processing,           "ProcessWaitTighteningFinishing", false, ProcessModel.IndexOfCurrentStep);
            }

            return Task.CompletedTask;
        }

        public Task LeaveState()
        {
            EventSubscription.StopMonitorTightening();
            // Called on every exit, whether or not it was already called on entry.
            AstControl.StartFreigabe();
            
            return Task.CompletedTask;
        }

        public async Task HandleEvent(AstScrewdrivingFinishedEvent eventMessage)
        {
            // Completion events that arrive while another state is current are ignored. An example
            // is the finished event ReleasePart publishes after it has already switched the
            // process to ProcessingResult.
            if (!ProcessModel.IsInState(this)) return;

            EventSubscription.StopMonitorTightening();

            await GotToNextStepAndRepublishEventMessage(eventMessage);
        }

        private async Task GotToNextStepAndRepublishEventMessage(AstScrewdrivingFinishedEvent eventMessage)
        {
            // The state change is awaited before the event is passed on, because
            // ProcessingResult.HandleEvent returns at once unless the model is already in that
            // state.
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(ProcessingResult)));

            await ProcessingResult.HandleEvent(eventMessage);
        }
    }
}
