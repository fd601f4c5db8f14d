/*
 * Wraps another action result so that, when it runs, an Alert is built from the stored message,
 * CSS class, auto-close flag and extra info, then added to the request's TempData through
 * AlertExtensionClass.AddAlert. The alert is added before the wrapped result executes, so it is
 * already in TempData when that result renders or redirects.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Mvc.Core.Extensions.Alerts
{
    public class AlertDecoratorResult : ActionResult, Alerts.ICssDecorator
    {
        /// <summary>
        /// This form leaves AutoClose at its initializer value of true, so alerts built this way
        /// close automatically.
        /// </summary>
        public AlertDecoratorResult(ActionResult innerResult, string message, string cssClass)
        {
            InnerResult = innerResult;
            Message = message;
            CssClass = cssClass;
        }

        /// <summary>
        /// Sets every value itself instead of chaining to the three-argument constructor.
        /// </summary>
        public AlertDecoratorResult(ActionResult innerResult, string message, string cssClass, bool autoClose)
        {
            InnerResult = innerResult;
            Message = message;
            CssClass = cssClass;
            AutoClose = autoClose;
        }

        /// <summary>
        /// Chains to the four-argument constructor and then stores the extra info, which
        /// ExecuteResultAsync hands to the four-parameter Alert constructor.
        /// </summary>
        public AlertDecoratorResult(ActionResult innerResult, string message, string cssClass, bool autoClose, string additionalInfo)
            : this(innerResult, message, cssClass, autoClose)
        {
            AutoClose = autoClose;
            AdditionalInfo = additionalInfo;
        }

        public ActionResult InnerResult { get; }

        public string Message { get; }

        public string CssClass { get; }

        public string AdditionalInfo { get; }

        public bool AutoClose { get; } = true;

        public override async Task ExecuteResultAsync(ActionContext context)
        {
            // The factory is resolved from request services; if none is registered, the as-cast
            // gives null and the null-conditional passes a null tempData on to AddAlert.
            ITempDataDictionaryFactory factory = context.HttpContext.RequestServices.GetService(typeof(ITempDataDictionaryFactory)) as ITempDataDictionaryFactory;
            ITempDataDictionary tempData = factory?.GetTempData(context.HttpContext);
            AlertExtensionClass.AddAlert(tempData, new Alert(Message, CssClass, AutoClose, AdditionalInfo));
            await InnerResult.ExecuteResultAsync(context);
            ExecuteResult(context);
        }
    }
}
