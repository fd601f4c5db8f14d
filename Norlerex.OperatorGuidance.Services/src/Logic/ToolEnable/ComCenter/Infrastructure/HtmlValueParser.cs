/*
 * Builds, on each call, a regular expression that finds the jQuery statement a settings page uses
 * to prefill one named field of the form MainForm, and returns the captured value. If nothing
 * matches, the value of the unmatched group, an empty string, comes back.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.Infrastructure
{
    public class HtmlValueParser
    {
        private const string InputTemplate = "\\$\\(\"form\\[name='MainForm'\\] input\\[name='{0}'\\]\"\\).val\\(\"(?<value>[A-Za-z0-9_.]+)\"\\)";
        /// <summary>
        /// Unlike the input pattern, this one also accepts an empty option value.
        /// </summary>
        private const string SelectTemplate = "\\$\\(\"form\\[name='MainForm'] select\\[name='{0}'] option\\[value='(?<value>[A-Za-z0-9_.]*)'\\]\"\\).attr\\('selected',true\\);";

        public string ExtractInputValue(string page, string paramName)
        {
            // paramName goes into the pattern as regex text without escaping, so it must contain
            // no regex metacharacters.
            var regex = string.Format(CultureInfo.InvariantCulture, InputTemplate, paramName);
            
            return new Regex(regex).Match(page).Groups["value"].Value;
        }

        public string ExtractSelectValue(string page, string paramName)
        {
            var regex = string.Format(CultureInfo.InvariantCulture, SelectTemplate, paramName);
            
            return new Regex(regex).Match(page).Groups["value"].Value;
        }
    }
}
