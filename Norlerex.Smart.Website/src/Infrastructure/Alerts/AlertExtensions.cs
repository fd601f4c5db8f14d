/*
 * Turns an exception into a translated failure alert on an MVC result. When the exception is a
 * GatewayFailedException with an error description, that description becomes the alert text. A
 * gateway exception without a description shows the device error text, with the status code and
 * flattened messages as extra detail. Any other exception shows the generic runtime error text
 * with its flattened messages. The partial-view variant uses the same choice but passes only the
 * main text on.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Smart.Services.Infrastructure.Exceptions;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Infrastructure.Alerts;

public static class AlertExtensions
{
    public static ActionResult WithFailure(this ActionResult result, ITranslationService translationService,
        Exception exception)
    {
        var exceptionDecoration = new ExceptionDecoration(
            translationService.Translate("CommonRuntimeErrorDevice"),
            translationService.Translate("CommonRuntimeError"),
            exception);
        // The lambda ignores its actionResult argument and uses the captured result, which is the
        // same object that DecorateWithException receives.
        return DecorateWithException(result, exceptionDecoration, (actionResult, errorMessage, additional) => result.WithFailure(errorMessage, additional));
    }

    private static ActionResult DecorateWithException(ActionResult result, ExceptionDecoration exceptionDecoration,
        Func<ActionResult, string, string, ActionResult> decorationAction)
    {
        // The gateway case is checked first, so the generic branch handles every other exception
        // type.
        if (exceptionDecoration.Exception is GatewayFailedException gatewayFailedException)
            return gatewayFailedException.Error is not null &&
                   !string.IsNullOrEmpty(gatewayFailedException.Error.Description)
                ? decorationAction(result, gatewayFailedException.Error.Description, null)
                : decorationAction(result, exceptionDecoration.RunTimeErrorDeviceMessage,
                    "Status: " + gatewayFailedException.StatusCode + Environment.NewLine + gatewayFailedException.GetFlattedMessages());
        // A null exception makes the extra detail null through the ?. operator.
        return decorationAction(result, exceptionDecoration.RunTimeErroMessage, exceptionDecoration.Exception?.GetFlattedMessages());
    }

    public static ActionResult WithFailureForPartialView(this PartialViewResult result,
        ITranslationService translationService, Exception exception)
    {
        var exceptionDecoration = new ExceptionDecoration(
            translationService.Translate("CommonRuntimeErrorDevice"),
            translationService.Translate("CommonRuntimeError"),
            exception);
        // The additional detail is dropped here, so partial views show only the main message.
        return DecorateWithException(result, exceptionDecoration, (actionResult, errorMessage, additional) => result.WithFailureForPartialView(errorMessage));
    }
}

/// <summary>
/// Carries the two pre-translated error texts together with the exception, so DecorateWithException
/// can choose among them.
/// </summary>
public sealed class ExceptionDecoration
{
    public ExceptionDecoration(string runTimeErrorDeviceMessage, string runTimeErroMessage, Exception exception)
    {
        RunTimeErrorDeviceMessage = runTimeErrorDeviceMessage;
        RunTimeErroMessage = runTimeErroMessage;
        Exception = exception;
    }

    public string RunTimeErrorDeviceMessage { get; }
    public string RunTimeErroMessage { get; }
    public Exception Exception { get; }
}
