/*
 * Holds Ast5 device settings as strings, one property per setting, so no value is range-checked or
 * converted here.
 */
namespace Norlerex.Ast.Communication.Settings.Algorithms.Implementations.Ast5
{
    public class Ast5Settings
    {
        /// <summary>
        /// The first six properties start with fixed text defaults; every other property stays null
        /// until something assigns it.
        /// </summary>
        public string Extioip1 { get; set; } = "10";

        public string Extioip2 { get; set; } = "10";

        public string Extioip3 { get; set; } = "25";
        public string Extioip4 { get; set; } = "99";
        public string Extioport { get; set; } = "49153";
        public string Extioactive { get; set; } = "0";
        /// <summary>
        /// No default: a consumer that turns this object into form fields sees null here unless the
        /// value was set.
        /// </summary>
        public string Mode { get; set; }
        public string Torqueunit { get; set; }
        public string Language { get; set; }
        public string Direction { get; set; }
        public string Pos1 { get; set; }
        public string Pos2 { get; set; }
        public string Pos3 { get; set; }
        public string Pos4 { get; set; }
        public string Pchoice { get; set; }
        public string Netmask1 { get; set; }
        public string Netmask2 { get; set; }
        public string Netmask3 { get; set; }
        public string Netmask4 { get; set; }
        public string Freestart { get; set; }
        /// <summary>
        /// Keeps its mixed-case spelling; the Ast5 sending code calls RenameKey for this name,
        /// using its lowercase form and this spelling, before posting.
        /// </summary>
        public string WZ_Kalibrierwert { get; set; }
        public string Speedreduction { get; set; }
        public string Progselkey { get; set; }
        public string Beeperactive { get; set; }
        public string Gateway1 { get; set; }
        public string Gateway2 { get; set; }
        public string Gateway3 { get; set; }
        public string Gateway4 { get; set; }
        public string Type_Pgwahl { get; set; }
        public string Pgwah_Lines { get; set; }
        public string Loststartsig { get; set; }
        public string PbActive { get; set; }
        public string PnetActive { get; set; }
    }
}
