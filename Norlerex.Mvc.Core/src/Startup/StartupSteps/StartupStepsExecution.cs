/*
 * Runs startup steps one after another in the order given. The steps are copied into a list at
 * construction, so later changes to the source sequence do not apply.
 */
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Mvc.Core.Startup.StartupSteps
{
    public class StartupStepsExecution
    {
        private readonly List<IStartupStep> StartupSteps;

        public StartupStepsExecution(IEnumerable<IStartupStep> steps)
        {
            StartupSteps = steps.ToList();
        }

        public void Execute()
        {
            foreach (IStartupStep step in StartupSteps)
            {
                step.Execute();
            }
        }
    }
}
