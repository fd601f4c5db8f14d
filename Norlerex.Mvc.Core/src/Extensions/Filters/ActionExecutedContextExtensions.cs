/*
 * Reports whether an executed action context carries an exception, testing only that Exception is
 * non-null.
 */
using Microsoft.AspNetCore.Mvc.Filters;

namespace Norlerex.Mvc.Core.Extensions.Filters
{
    public static class ActionExecutedContextExtensions
    {
        public static bool HasException(this ActionExecutedContext actionExecutedContext)
        {
            return actionExecutedContext.Exception != null;
        }
    }
}
