/*
 * Attaches alert messages to MVC results and keeps alerts in TempData. The With methods wrap a
 * result in AlertDecoratorResult or AlertDecoratorResultPartialView with a CSS class such as
 * alert-success and an auto-hide flag. When the message is null or empty, they return the original
 * result unchanged. GetAlerts and AddAlert keep the whole list as one JSON string under a single
 * TempData key, so adding an alert reads, deserializes, appends and reserializes the entire list.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Mvc.Core.Extensions.Alerts
{
    public static class AlertExtensionClass
    {
        #region Constants

        /// <summary>
        /// GetAlerts and AddAlert must both use this key for the stored list.
        /// </summary>
        private const string AlertsTempDataKey = "_Alerts";

        #endregion Constants

        #region Static Members

        /// <summary>
        /// Returns an empty list when the key is absent, and otherwise expects the stored value to
        /// be the JSON string that AddAlert writes.
        /// </summary>
        public static IReadOnlyList<Alert> GetAlerts(this ITempDataDictionary dictionary)
        {
            if (!dictionary.ContainsKey(AlertsTempDataKey))
                return new List<Alert>();

            var alertsJson = dictionary[AlertsTempDataKey] as string;

            return JsonConvert.DeserializeObject<List<Alert>>(alertsJson);
        }

        public static void AddAlert(this ITempDataDictionary dictionary, Alert alert)
        {
            // ToList copies the alerts into a list that accepts Add, and the full list is written
            // back, so two stored alerts become a three-element JSON array.
            var alerts = dictionary.GetAlerts().ToList();

            alerts.Add(alert);

            dictionary[AlertsTempDataKey] = JsonConvert.SerializeObject(alerts);
        }

        #endregion Static Members

        #region Static methods

        /// <summary>
        /// Partial-view alerts take no auto-hide flag, unlike the ActionResult variants.
        /// </summary>
        private static PartialViewResult BuildAlertPartialViewResult(PartialViewResult result, string message, string css)
        {
            if (string.IsNullOrEmpty(message))
                return result;

            return new AlertDecoratorResultPartialView(result, message, css);
        }
        private static ActionResult BuildAlertActionResult(ActionResult result, string message, string css, bool autoHide)
        {
            if (string.IsNullOrEmpty(message))
                return result;

            return new AlertDecoratorResult(result, message, css, autoHide);
        }

        /// <summary>
        /// Passes the extra text to the decorator's five-argument constructor, and only the
        /// two-argument WithFailure calls it.
        /// </summary>
        private static ActionResult BuildAlertActionResultWithAdditionalInfo(ActionResult result, string message, string css, bool autoHide, string additionalInfo)
        {
            if (string.IsNullOrEmpty(message))
                return result;

            return new AlertDecoratorResult(result, message, css, autoHide, additionalInfo);
        }

        /// <summary>
        /// The partial-view helpers differ only in CSS class: success, primary for information,
        /// warning, and danger for failure.
        /// </summary>
        public static PartialViewResult WithSuccessForPartialView(this PartialViewResult result, string message)
        {
            return BuildAlertPartialViewResult(result, message, "alert-success");
        }

        public static PartialViewResult WithInformationForPartialView(this PartialViewResult result, string message)
        {
            return BuildAlertPartialViewResult(result, message, "alert-primary");
        }

        public static PartialViewResult WithWarningForPartialView(this PartialViewResult result, string message)
        {
            return BuildAlertPartialViewResult(result, message, "alert-warning");
        }

        public static PartialViewResult WithFailureForPartialView(this PartialViewResult result, string message)
        {
            return BuildAlertPartialViewResult(result, message, "alert-danger");
        }

        /// <summary>
        /// ActionResult helpers pass autoHide as true, except the StayVisible variants, which pass
        /// false.
        /// </summary>
        public static ActionResult WithSuccess(this ActionResult result, string message)
        {
            return BuildAlertActionResult(result, message, "alert-success", true);
        }
        public static ActionResult WithInformationStayVisible(this ActionResult result, string message)
        {
            return BuildAlertActionResult(result, message, "alert-primary", false);
        }

        public static ActionResult WithInformation(this ActionResult result, string message)
        {
            return BuildAlertActionResult(result, message, "alert-primary", true);
        }
        public static ActionResult WithWarning(this ActionResult result, string message)
        {
            return BuildAlertActionResult(result, message, "alert-warning", true);
        }
        public static ActionResult WithWarningStayVisible(this ActionResult result, string message)
        {
            return BuildAlertActionResult(result, message, "alert-warning", false);
        }

        public static ActionResult WithFailure(this ActionResult result, string message)
        {
            return BuildAlertActionResult(result, message, "alert-danger", true);
        }

        /// <summary>
        /// If message is empty, additionalInfo is dropped together with the alert.
        /// </summary>
        public static ActionResult WithFailure(this ActionResult result, string message, string additionalInfo)
        {
            return BuildAlertActionResultWithAdditionalInfo(result, message, "alert-danger", true, additionalInfo);
        }

        #endregion Static methods
    }
}
