/*
 * Keeps one process-wide list of failure messages and attaches each one to an action result as a
 * failure alert. The list is static, so every request and user sees the same messages until
 * something changes the list.
 */
using Norlerex.Mvc.Core.Extensions.Alerts;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace Norlerex.Smart.Website.Infrastructure.GlobalMessages
{
    public static class GlobalMessages
    {
        public static List<string> FailureMessages { get; set; } = new List<string>()
        {
        };

        public static ActionResult AddGlobalMessagesToViewResult(this ActionResult viewResult)
        {
            ActionResult returnValue = viewResult;
            // Each WithFailure call wraps the previous result, so the messages are applied in list
            // order. An empty list returns the original result unchanged.
            foreach (var failureMessage in FailureMessages)
            {
                returnValue = returnValue.WithFailure(failureMessage);
            }
            return returnValue;
        }
    }
}
