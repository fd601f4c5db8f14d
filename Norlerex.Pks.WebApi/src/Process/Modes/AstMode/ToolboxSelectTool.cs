/*
 * Handles the toolbox step of AST mode, where the operator must take the tool whose program number
 * the current SequenceFastenPosition names. Entering the state resets the toolbox lamps, shows
 * which tool to take and arms the pickup watcher. Each pickup is compared with the required
 * number. A wrong tool keeps the process in this state with an NIO indication. The right tool sets
 * IO and ready, switches to PositionDetectionAst and publishes the current position.
 */
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Toolbox;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Toolbox.Events;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode
{
    public class ToolboxSelectTool : IStateHandler, IAsyncEventConsumer<ToolBoxToolPickedUp>
    {
        private readonly ProcessModel                                      ProcessModel;
        private readonly IWaitForToolPickup        ToolPickup;
        private readonly IAsyncEventPublisher              AsyncEventPublisher;
        private readonly ISystemStateEventHub              SystemStateEventHub;
        private readonly ITranslationService               TranslationService;
        private readonly IToolboxService                   ToolboxService;
        private readonly IPositionDetection                PositionDetection;
        
        public ToolboxSelectTool(
            ProcessModel                                          processModel,
            IWaitForToolPickup                 toolPickup,
            IAsyncEventPublisher               asyncEventPublisher,
            ISystemStateEventHub               systemStateEventHub,
            ITranslationService                translationService,
            IToolboxService toolboxService,
            IPositionDetection positionDetection)
        {
            ProcessModel         = processModel;
            ToolPickup       = toolPickup;
            AsyncEventPublisher  = asyncEventPublisher;
            SystemStateEventHub  = systemStateEventHub;
            TranslationService   = translationService;
            ToolboxService = toolboxService;
            PositionDetection = positionDetection;
        }


        public Task StateEnter()
        {
            ToolboxService.RemoveIoNio();
            ToolboxService.SetReady(false);

            // The current step must be a SequenceFastenPosition. For any other step type the cast
            // gives null and the next line throws a NullReferenceException.
            ISequenceStep sequenceStep = ProcessModel.Sequence.SequenceSteps[ProcessModel.IndexOfCurrentStep];
            var sequenceStepCast       = sequenceStep as SequenceFastenPosition;
            // The required program number goes into the translated text, so the operator sees
            // which tool to take.
            string translated          = TranslationService.Translate("ProcessWaitForTool", sequenceStepCast!.ToolboxProgrammToUse);

            SystemStateEventHub.NewStatusMessage(ProcessState.WaitForToolBox, translated, false, ProcessModel.IndexOfCurrentStep);
            ToolPickup.Start();

            return Task.CompletedTask;
        }

        public Task LeaveState()
        {
            ToolPickup.Stop();
            return Task.CompletedTask;
        }

        public async Task HandleEvent(ToolBoxToolPickedUp eventMessage)
        {
            // Pickups reported while another state is current are ignored.
            if (!ProcessModel.IsInState(this)) return;

            // Stopped before the pickup is evaluated; a wrong tool re-arms it below.
            ToolPickup.Stop();

            ISequenceStep sequenceStep = ProcessModel.Sequence.SequenceSteps[ProcessModel.IndexOfCurrentStep];
            var sequenceStepCast       = sequenceStep as SequenceFastenPosition;

            // For example, the step needs program 2 and tool 3 is taken. The message gets 3 and 2,
            // the toolbox shows NIO and not ready, and the watcher waits for another pickup.
            if (eventMessage.SelectedToolNumber != sequenceStepCast!.ToolboxProgrammToUse)
            {
                string translated = TranslationService.Translate("ProcessWaitForToolWrongTool", eventMessage.SelectedToolNumber,
                                                       sequenceStepCast.ToolboxProgrammToUse);

                SystemStateEventHub.NewStatusMessage(ProcessState.WaitForToolBox, translated, false, ProcessModel.IndexOfCurrentStep);
                
                ToolboxService.SetIoNio(false);
                ToolboxService.SetReady(false);
                
                ToolPickup.Start();
            }
            else
            {
                ToolboxService.SetReady(true);
                ToolboxService.SetIoNio(true);
                
                // The state change is awaited first and the current position is published after
                // it, so the position is delivered while PositionDetectionAst is already the
                // current state.
                await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(PositionDetectionState.PositionDetectionAst)));
                await AsyncEventPublisher.Publish(new NewPosition() {WorldPosition                        = PositionDetection.CurrentPosition});
            }
        }
    }
}
