/*
 * Adds an Alert with message, CSS class and auto-close flag to TempData, then runs the wrapped
 * result. The type derives from PartialViewResult, but the output comes from InnerResult rather
 * than from any partial view settings of its own.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Mvc.Core.Extensions.Alerts
{
    public class AlertDecoratorResultPartialView : PartialViewResult, Alerts.ICssDecorator
    {
        /// <summary>
        /// AutoClose keeps its initializer value of true here.
        /// </summary>
        public AlertDecoratorResultPartialView(ActionResult innerResult, string message, string cssClass)
        {
            InnerResult = innerResult;
            Message = message;
            CssClass = cssClass;
        }

        public AlertDecoratorResultPartialView(ActionResult innerResult, string message, string cssClass, bool autoClose)
        {
            InnerResult = innerResult;
            Message = message;
            CssClass = cssClass;
            AutoClose = autoClose;
        }

        public ActionResult InnerResult { get; }

        public string Message { get; }

        public string CssClass { get; }

        /// <summary>
        /// Unlike AlertDecoratorResult, this flag has a setter and can be changed after
        /// construction, up until the result executes.
        /// </summary>
        public bool AutoClose { get; set; } = true;

        public override async Task ExecuteResultAsync(ActionContext context)
        {
            ITempDataDictionaryFactory factory = context.HttpContext.RequestServices.GetService(typeof(ITempDataDictionaryFactory)) as ITempDataDictionaryFactory;
            ITempDataDictionary tempData = factory?.GetTempData(context.HttpContext);
            // Uses the three-argument Alert constructor, so the alert's AdditionalInfo stays null.
            AlertExtensionClass.AddAlert(tempData, new Alert(Message, CssClass, AutoClose));
            await InnerResult.ExecuteResultAsync(context);
            ExecuteResult(context);
        }
    }
}
