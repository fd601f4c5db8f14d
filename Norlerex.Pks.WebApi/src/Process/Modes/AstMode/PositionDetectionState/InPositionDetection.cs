/*
 * Routes a position check to the right strategy. In exact mode, or while repairing, only the
 * current step counts: message steps never match and fasten steps are compared with their own
 * position. In any-order mode the search runs over all open fasten steps.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState.Detection;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState
{
    public class InPositionDetection : IInPositionDetection
    {
        private readonly ProcessModel ProcessModel;
        private readonly PositionDetectionDisplayMessage DisplayMessage;
        private readonly PositionDetectionFixedOrder FixedOrder;
        private readonly PositionDetectionRandomPosition RandomPosition;

        public InPositionDetection(ProcessModel processModel,
            PositionDetectionDisplayMessage displayMessage,
            PositionDetectionFixedOrder fixedOrder, PositionDetectionRandomPosition randomPosition)
        {
            ProcessModel = processModel;
            DisplayMessage = displayMessage;
            FixedOrder = fixedOrder;
            RandomPosition = randomPosition;
        }

        public bool IsInPosition(WorldPosition currentWorldPosition)
        {
            // While repairing, even an any-order sequence checks only the current step, so the
            // operator must return to the failed position. A fasten step's result is returned
            // directly, with no fallback to the search.
            if (RepairingOrPositionModeExact())
            {
                var currentSequence = ProcessModel.Sequence.SequenceSteps[ProcessModel.IndexOfCurrentStep];
                if (currentSequence.StepType == StepType.ShowMessage)
                    return DisplayMessage.IsInPosition();
                if (currentSequence.StepType == StepType.FastenPosition)
                    return FixedOrder.IsInPosition(currentWorldPosition, currentSequence);
            }

            // Reached for any-order sequences outside a repair, or when the current step is
            // neither a message nor a fasten step.
            if (ProcessModel.Sequence.PositionMode == PositionMode.AnyOrder)
            {
                return RandomPosition.IsInPosition(currentWorldPosition);
            }

            // Exact mode with any other step type ends here as not in position.
            return false;
        }

        public bool RepairingOrPositionModeExact()
        {
            return ProcessModel.IsRepairingInProgress ||
                   ProcessModel.Sequence.PositionMode == PositionMode.Exact;
        }
    }
}
