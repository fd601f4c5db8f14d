/*
 * Holds process-wide failure messages and attaches each of them to an action result.
 */
using System.Collections.Generic;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Infrastructure.GlobalMessages
{
    public static class GlobalMessages
    {
        public static ActionResult AddGlobalMessagesToViewResult(this ActionResult viewResult)
        {
            ActionResult actionResult = viewResult;
            // Messages are applied one after another in list order; with an empty list the result
            // comes back unchanged.
            foreach (string failureMessage in FailureMessages)
            {
                actionResult = actionResult.WithFailure(failureMessage);
            }

            return actionResult;
        }

        /// <summary>
        /// Static, so one list is shared by all requests and callers; entries stay until some
        /// caller removes them.
        /// </summary>
        public static List<string> FailureMessages { get; set; } = new List<string>();
    }
}
