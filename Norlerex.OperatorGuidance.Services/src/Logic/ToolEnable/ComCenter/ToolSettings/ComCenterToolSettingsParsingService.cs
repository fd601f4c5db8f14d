/*
 * Builds the full set of tool settings to post from a fetched settings page, so that only the
 * start type and three fixed flags differ from what the page shows.
 */
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.Infrastructure;

namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.ToolSettings
{
    public class ComCenterToolSettingsParsingService
    {
        /// <summary>
        /// One instance is reused by every call: each SetStartArt overwrites all fields and returns
        /// this same object, so an earlier result changes when the method runs again.
        /// </summary>
        private readonly ComCenterToolSettings Settings = new ComCenterToolSettings();
        private readonly HtmlValueParser HtmlValueParser = new HtmlValueParser();

        public ComCenterToolSettings SetStartArt(string settingsPage, string startArt)
        {
            Settings.Reset = "0";
            Settings.anzeige = "1";
            Settings.showDefault = "1";

            // Each value is copied from the page's prefill script; a field whose script is missing
            // from the page becomes an empty string.
            Settings.torqueunit = HtmlValueParser.ExtractSelectValue(settingsPage, "torqueunit");
            Settings.startart = startArt;
            Settings.loststartsig = HtmlValueParser.ExtractInputValue(settingsPage, "loststartsig");
            Settings.torquemode = HtmlValueParser.ExtractSelectValue(settingsPage, "torquemode");
            Settings.direction = HtmlValueParser.ExtractSelectValue(settingsPage, "direction");
            Settings.speedreduction = HtmlValueParser.ExtractSelectValue(settingsPage, "speedreduction");
            Settings.ogear_avail = HtmlValueParser.ExtractSelectValue(settingsPage, "ogear_avail");

            Settings.transratio = HtmlValueParser.ExtractInputValue(settingsPage, "transratio");
            Settings.efficiency = HtmlValueParser.ExtractInputValue(settingsPage, "efficiency");

            Settings.directchange = HtmlValueParser.ExtractSelectValue(settingsPage, "directchange");

            return Settings;
        }
    }
}
