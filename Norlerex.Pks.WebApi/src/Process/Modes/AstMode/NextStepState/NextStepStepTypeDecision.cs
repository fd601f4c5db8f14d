/*
 * Picks the process state that follows a step and announces it as a ChangeProcessState message
 * through the async event publisher. Position detection is the usual target. The exception is when
 * the position mode is not Exact, toolbox support is on and the current FastenPosition step names
 * a toolbox program; then tool selection is chosen instead. The current step is read from the
 * shared ProcessModel.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.NextStepState
{
    public class NextStepStepTypeDecision
    {
        readonly ProcessModel ProcessModel;
        readonly IAsyncEventPublisher EventPublisher;
        readonly IPositionDetection PositionDetection;

        public NextStepStepTypeDecision(
            ProcessModel processModel, 
            IAsyncEventPublisher eventPublisher, 
            IPositionDetection positionDetection
            )
        {
            ProcessModel = processModel;
            EventPublisher = eventPublisher;
            PositionDetection = positionDetection;
        }

        /// <summary>
        /// Exact mode is checked first, so toolbox settings have no effect there. Example: mode not
        /// Exact, EnableToolBoxSupport true, and a FastenPosition step with ToolboxProgrammToUse
        /// set leads to ToolboxSelectTool, with no NewPosition published.
        /// </summary>
        public virtual async Task ChangeState()
        {
            if (ProcessModel.Sequence.PositionMode == PositionMode.Exact)
            {
                await GotToPositionDetection();
                return;
            }
            var step = ProcessModel.Sequence.SequenceSteps[ProcessModel.IndexOfCurrentStep];
            var isFastenPosition = step.StepType == StepType.FastenPosition;
            if (ProcessModel.Sequence.EnableToolBoxSupport && isFastenPosition)
            {
                var casted = step as Services.Hardware.Sequences.Model.Sequences.SequenceFastenPosition;
                if (casted.ToolboxProgrammToUse != null)
                {
                    await EventPublisher.Publish(new ChangeProcessState(typeof(ToolboxSelectTool)));
                    return;
                }
                await GotToPositionDetection();

            }
            else
            {
                await GotToPositionDetection();
            }
        }

        /// <summary>
        /// The NewPosition carrying PositionDetection.CurrentPosition is published only after the
        /// state change has been published and awaited.
        /// </summary>
        private async Task GotToPositionDetection()
        {
            await EventPublisher.Publish(new ChangeProcessState(typeof(PositionDetectionAst)));
            await EventPublisher.Publish(new NewPosition()
            {
                WorldPosition = PositionDetection.CurrentPosition
            });
        }
    }

}
