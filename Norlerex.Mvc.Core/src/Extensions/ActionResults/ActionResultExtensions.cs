/*
 * Extracts a typed view model from an action result, unwrapping AlertDecoratorResult layers down
 * to a ViewResult. The Task overload awaits the result first.
 */
using System;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Mvc;

using Norlerex.Mvc.Core.Extensions.Alerts;

namespace Norlerex.Mvc.Core.Extensions.ActionResults
{
    public static class ActionResultExtensions
    {
        #region Static methods

        public static async Task<T> GetViewModel<T>(this Task<IActionResult> result) where T : class
        {
            return GetViewModel<T>(await result);
        }

        public static T GetViewModel<T>(this IActionResult actionResult) where T : class
        {
            // Any other result type throws, including a non-view result found inside a decorator
            // during recursion.
            if (actionResult is not ViewResult && actionResult is not AlertDecoratorResult)
                throw new ArgumentException(nameof(actionResult));

            var result = actionResult as ViewResult;

            if (result != null)
                return result.Model as T;

            var decoratorResult = actionResult as AlertDecoratorResult;

            // A ViewResult directly inside the decorator gives its model, otherwise the inner
            // result is unwrapped recursively, so nested decorators work.
            return (decoratorResult!.InnerResult as ViewResult)?.Model as T ?? GetViewModel<T>(decoratorResult.InnerResult);
        }

        #endregion Static methods
    }
}
