/*
 * Runs every IStartupStep that the type loader resolves, one after another on the calling thread,
 * in ascending Step order.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;

namespace Norlerex.DrariNo.Integration.Infrastructure.Startup
{
    public class StartupService
    {
        private readonly ITypeLoader TypeLoader;

        public StartupService(ITypeLoader typeLoader)
        {
            TypeLoader = typeLoader;
        }

        /// <summary>
        /// Each read calls LoadAndResolve again. OrderBy is stable, so steps with equal Step values
        /// keep the loader's order.
        /// </summary>
        public IOrderedEnumerable<IStartupStep> OrderedSteps => TypeLoader.LoadAndResolve<IStartupStep>().OrderBy(c => c.Step);

        public void Startup()
        {
            foreach (var step in OrderedSteps)
            {
                ExecuteAndIgnoreExceptions(step);
            }
        }

        /// <summary>
        /// A failing step is swallowed so later steps still run; with a debugger attached,
        /// execution first breaks here.
        /// </summary>
        private static void ExecuteAndIgnoreExceptions(IStartupStep step)
        {
            try
            {
                step.Execute();
            }
            catch (Exception)
            {
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
            }
        }
    }
}
