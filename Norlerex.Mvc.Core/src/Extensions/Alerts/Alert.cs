using Newtonsoft.Json;

namespace Norlerex.Mvc.Core.Extensions.Alerts
{
    /// <summary>
    ///     Alert Envelope
    /// </summary>
    public class Alert
    {
        /// <summary>
        ///     Create a new instance of the Alert Envelope
        /// </summary>
        /// <param name="message">Text message of alerting</param>
        /// <param name="cssClass">CSS-Definition</param>
        /// <param name="autoClose">Is Auto-Close</param>
        public Alert(string message, string cssClass, bool autoClose)
        {
            Message = message;
            CssClass = cssClass;

            // A missing auto-close leaves AutoCloseCssClass null, so no auto-close class is
            // emitted for this alert.
            if (autoClose)
            {
                AutoCloseCssClass = "AutoCloseAlert";
            }
        }

        /// <summary>
        ///     Create a new instance of the Alert Envelope
        /// </summary>
        /// <param name="message">Text message of alerting</param>
        /// <param name="cssClass">CSS-Definition</param>
        /// <param name="autoClose">Is Auto-Close</param>
        /// <param name="additionalInfo">Additional information</param>
        [JsonConstructor]
        public Alert(string message, string cssClass, bool autoClose, string additionalInfo)
            : this(message, cssClass, autoClose)
        {
            AdditionalInfo = additionalInfo;
        }

        public string Message { get; private set; }

        public string AdditionalInfo { get; private set; }

        public string CssClass { get; private set; }

        /// <summary>
        /// Public setter kept so the auto-close class can be changed after construction.
        /// </summary>
        public string AutoCloseCssClass { get; set; }
    }
}
