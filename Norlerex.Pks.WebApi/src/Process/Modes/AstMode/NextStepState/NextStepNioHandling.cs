/*
 * Decides after a NIO result whether the process retries the current position or ends the part as
 * NIO. It looks up the template for the current step, applies its retry settings with the per-step
 * NIO counter in ProcessModel, and updates the NIO step and part counters.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.NextStepState
{
    public class NextStepNioHandling
    {
        private const bool CompletePartNio = true;
        private const bool TryAgainThisPosition = false;
        private readonly ProcessModel ProcessModel;

        public NextStepNioHandling(ProcessModel processModel)
        {
            ProcessModel = processModel;
        }

        public virtual bool IsPartFinished()
        {
            var defaultTemplate = GetMatchingDefaultTemplate();
            if (defaultTemplate == null) return false; //No Template found, so stay here and display error

            var retryOnSequencePosition = defaultTemplate.RetryOnNio.IsEnabled;

            // During a repair, a repeated NIO is not counted again as a new NIO step.
            if (ProcessModel.IsRepairingInProgress == false)
                ProcessModel.NumberOfNioSteps++;

            if (retryOnSequencePosition)
            {
                // Remaining is read before Reduce and then lowered locally by one to match. For
                // example, Remaining 1 gives 0 and the position is retried, while Remaining 0
                // gives -1 and the part ends as NIO.
                var numbersOfRetryTimes = ProcessModel.NioCounterForSteps.Remaining(ProcessModel.IndexOfCurrentStep,
                    defaultTemplate.RetryOnNio.RetryCountOnNioUntilPartFailure);
                ProcessModel.NioCounterForSteps.Reduce(ProcessModel.IndexOfCurrentStep);
                numbersOfRetryTimes -= 1;

                if (numbersOfRetryTimes >= 0)
                {
                    return TryAgainThisPosition;
                }
            }

            // This is reached when retry is disabled or the retries are used up, and each such
            // call counts one NIO part.
            ProcessModel.NumberOfNioParts++;
            return CompletePartNio;
        }

        /// <summary>
        /// Uses the step's overwrite template whenever its flag is set, even if that template is
        /// null. In that case IsPartFinished returns false and the position stays.
        /// </summary>
        public DefaultTemplates GetMatchingDefaultTemplate()
        {
            var currentWorkingStep = ProcessModel.Sequence.SequenceSteps[ProcessModel.IndexOfCurrentStep];
            if (currentWorkingStep.ShouldOverWriteDefaultTemplate)
            {
                return currentWorkingStep.OverwriteDefaultTemplate;
            }

            return ProcessModel.Sequence.DefaultTemplate;
        }
    }
}
