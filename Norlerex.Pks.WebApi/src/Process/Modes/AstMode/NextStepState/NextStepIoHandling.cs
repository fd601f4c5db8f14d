/*
 * Decides after an IO result whether every step of the sequence is finished, and updates the IO
 * step and IO part counters in the shared ProcessModel.
 */
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.NextStepState
{
    public class NextStepIoHandling
    {
        private readonly ProcessModel ProcessModel;

        public NextStepIoHandling(ProcessModel processModel)
        {
            ProcessModel = processModel;
        }

        //OK
        public virtual bool IsPartFinished()
        {
            var numberOfSteps = ProcessModel.Sequence.SequenceSteps.Count;
            var numberOfFinishedSteps = ProcessModel.FinishedSteps.StepNumbers.Count;
            // The part is done when the finished count equals the step count, for example 4 of 4.
            // NumberOfIoSteps grows on every call, but NumberOfIoParts grows only when the part is
            // done.
            var progressDone = numberOfSteps == numberOfFinishedSteps;
            ProcessModel.NumberOfIoSteps++;
            if (progressDone)
            {
                ProcessModel.NumberOfIoParts++;
                return true;
            }

            return false;
        }
    }
}
