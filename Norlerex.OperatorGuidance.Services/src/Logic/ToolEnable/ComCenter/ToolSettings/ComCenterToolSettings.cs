/*
 * Holds the string values of the tool settings form, which ComCenterToolSettingsParsingService
 * fills from a settings page and ComCenterToolSettingsAlgorithm turns into a dictionary for
 * posting; unset values stay null.
 */
using Norlerex.Ast.Communication.Infrastructure.Extensions;

namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.ToolSettings
{
    public class ComCenterToolSettings
    {
        /// <summary>
        /// Fixed values that match request=toolsettings and mode=2- in the algorithm's read URL.
        /// </summary>
        public string site => "toolsettings";
        public string mode => "2-";

        public string Reset { get; set; }

        public string anzeige { get; set; }

        public string showDefault { get; set; }

        public string torqueunit { get; set; }

        public string startart { get; set; }

        public string loststartsig { get; set; }

        public string torquemode { get; set; }

        public string direction { get; set; }

        public string speedreduction { get; set; }

        public string ogear_avail { get; set; }

        public string transratio { get; set; }

        public string efficiency { get; set; }

        public string directchange { get; set; }
    }
}
