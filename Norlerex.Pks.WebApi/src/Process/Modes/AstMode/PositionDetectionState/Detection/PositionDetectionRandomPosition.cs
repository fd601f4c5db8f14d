/*
 * For any-order sequences, finds the first unfinished fasten step whose stored position matches
 * the measured one and makes it the current step in ProcessModel.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState.Detection
{
    public class PositionDetectionRandomPosition
    {
        private readonly ProcessModel ProcessModel;
        private readonly PositionDetectionFixedOrder ProcessDetectionFixedOrder;

        public PositionDetectionRandomPosition(ProcessModel processModel,
            PositionDetectionFixedOrder processDetectionFixedOrder)
        {
            ProcessModel = processModel;
            ProcessDetectionFixedOrder = processDetectionFixedOrder;
        }

        public virtual bool IsInPosition(WorldPosition currentWorldPosition)
        {
            // Steps are scanned by ascending index, so when several open positions match, the
            // lowest index wins. For example, with step 0 finished and steps 1 and 3 matching,
            // index 1 is chosen.
            for (var i = 0; i < ProcessModel.Sequence.SequenceSteps.Count; i++)
            {
                if (ProcessModel.FinishedSteps.Contains(i))
                {
                    continue;
                }

                var sequence = ProcessModel.Sequence.SequenceSteps[i];
                // Message steps and other non-fasten steps cannot be reached by position here.
                if ((sequence is SequenceFastenPosition)==false)
                {
                    continue;
                }

                if (ProcessDetectionFixedOrder.IsInPosition(currentWorldPosition, sequence))
                {
                    // IndexOfCurrentStep changes only on a match; with no match it keeps its
                    // previous value and false is returned.
                    SetCurrentIdAsCurrentSequenceId(i);

                    return true;
                }
            }

            return false;
        }

        private void SetCurrentIdAsCurrentSequenceId(int i)
        {
            ProcessModel.IndexOfCurrentStep = i;
        }
    }
}
