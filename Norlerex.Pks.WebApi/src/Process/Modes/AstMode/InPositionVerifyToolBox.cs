/*
 * On entry, decides whether the current fasten step needs a different toolbox tool before
 * tightening. If toolbox support is on and the step's ToolboxProgrammToUse differs from the
 * selected tool number, it moves to ToolboxSelectTool; otherwise it goes straight to InPosition.
 * The state change is published on a thread-pool task that StateEnter does not await, so
 * StateEnter returns before the switch takes effect.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Toolbox;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode
{
    public class InPositionVerifyToolBox : IStateHandler
    {
        private readonly ProcessModel ProcessModel;
        private readonly Core.Base.Crosscutting.Events.AsyncEvents.IAsyncEventPublisher EventPublisher;
        private readonly IToolboxService ToolboxService;

        public InPositionVerifyToolBox(ProcessModel processModel, Core.Base.Crosscutting.Events.AsyncEvents.IAsyncEventPublisher eventPublisher, IToolboxService toolboxService)
        {
            ProcessModel = processModel;
            EventPublisher = eventPublisher;
            ToolboxService = toolboxService;
        }

        public Task StateEnter()
        {
            ISequenceStep? currentSequenceStep = ProcessModel.Sequence.SequenceSteps[ProcessModel.IndexOfCurrentStep];
            var programmFasten = currentSequenceStep as SequenceFastenPosition;
            if (IsToolBoxPosition(programmFasten) && !DoesSelectedToolMatchWithPosition(programmFasten))
            {
                var executingSameMethodHereBetterThanAwaiting = Task.Run(() =>
                    EventPublisher.Publish(new ChangeProcessState(typeof(ToolboxSelectTool))));
            }
            else
            {
                var executingSameMethodHereBetterThanAwaiting = Task.Run(() =>
                    EventPublisher.Publish(new ChangeProcessState(typeof(InPosition))));
            }
            
            return Task.CompletedTask;
        }

        private bool IsToolBoxPosition(SequenceFastenPosition? programmFasten)
        {
            // A step that is not a fasten position, a sequence without toolbox support, or a step
            // without a toolbox program does not count as a toolbox position.
            if (programmFasten == null) return false;
            if (!ProcessModel.Sequence.EnableToolBoxSupport) return false;
            if (programmFasten.ToolboxProgrammToUse == null) return false;
            return true;
        }

        private bool DoesSelectedToolMatchWithPosition(SequenceFastenPosition? programmFasten)
        {
            // This is reached only when IsToolBoxPosition returned true, because &&
            // short-circuits. Example: tool 2 selected and step wants 3 gives false, so the
            // process goes to ToolboxSelectTool.
            int currentSelectedToolNumber = ToolboxService.GetSelectedToolNumber();
            if (currentSelectedToolNumber != programmFasten.ToolboxProgrammToUse)
            {
                return false;
            }

            return true;
        }

        public Task LeaveState()
        {
            return Task.CompletedTask;
        }
    }
}
