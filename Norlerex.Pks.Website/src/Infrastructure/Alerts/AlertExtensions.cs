/*
 * Turns an exception into a translated failure alert on a view result. Both public methods
 * translate the two common runtime error texts, pack them with the exception into an
 * ExceptionDecoration and let DecorateWithException choose the message; they differ only in which
 * alert library call the final delegate makes.
 */
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using Microsoft.AspNetCore.Mvc;
using System;

namespace Norlerex.Pks.Website.Infrastructure.Alerts
{
    public static class AlertExtensions
    {
        public static ActionResult WithFailure(this ActionResult result, ITranslationService translationService, Exception exception)
        {
            // The lambda ignores its own first argument and decorates the captured result; the
            // two-string call resolves to the alert library's overload, not back to this method.
            Func<ActionResult, string, string, ActionResult> decorationAction = (actionResult, errorMessage, additional) => result.WithFailure(errorMessage, additional);
            ExceptionDecoration decoration = new ExceptionDecoration(
                translationService.Translate("CommonRuntimeErrorDevice"),
                translationService.Translate("CommonRuntimeError"),
                exception);
            return DecorateWithException(result, decoration, decorationAction);
        }

        private static ActionResult DecorateWithException(ActionResult result, ExceptionDecoration exceptionDecoration, Func<ActionResult, string, string, ActionResult> decorationAction)
        {
            // A gateway error that carries a description shows that description alone, with no
            // extra details.
            if (exceptionDecoration.Exception is GatewayFailedException gatewayException)
            {
                if (gatewayException.Error != null && !string.IsNullOrEmpty(gatewayException.Error.Description))
                    return decorationAction(result, gatewayException.Error.Description, null);

                string errorMessage = gatewayException.GetFlattedMessages();
                // e.g. a status code printing as 503 with the message "Timeout" gives details
                // "Status: 503" and "Timeout" on separate lines, shown under the device error
                // text.
                string additional = $"Status: {gatewayException.StatusCode}{Environment.NewLine}{errorMessage}";
                return decorationAction(result, exceptionDecoration.RunTimeErrorDeviceMessage, additional);
            }

            // Every other exception gets the general error text; a null exception gives null
            // details.
            return decorationAction(result, exceptionDecoration.RunTimeErroMessage, exceptionDecoration.Exception?.GetFlattedMessages());
        }

        public static ActionResult WithFailureForPartialView(this PartialViewResult result, ITranslationService translationService, Exception exception)
        {
            // Partial views receive only the chosen message; the details string is dropped.
            Func<ActionResult, string, string, ActionResult> decorationAction = (actionResult, errorMessage, additional) => result.WithFailureForPartialView(errorMessage);
            ExceptionDecoration decoration = new ExceptionDecoration(
                translationService.Translate("CommonRuntimeErrorDevice"),
                translationService.Translate("CommonRuntimeError"),
                exception);
            return DecorateWithException(result, decoration, decorationAction);
        }
    }
}
