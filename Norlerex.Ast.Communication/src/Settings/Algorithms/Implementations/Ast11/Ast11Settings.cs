/*
 * Holds one set of device settings as string properties with no logic, so no value is parsed,
 * range-checked or defaulted here, and an unset property stays null. Ast11SettingsAlgorithm takes
 * the name of WZ_Kalibrierwert through nameof when it sets the casing of that key before posting.
 * Renaming that property therefore changes what is sent, not just the C# code.
 */
namespace Norlerex.Ast.Communication.Settings.Algorithms.Implementations.Ast11
{
    public class Ast11Settings
    {
        public string Reset { get; set; }
        /// <summary>
        /// Pos, Netmask and Gateway each come as four numbered properties, 1 to 4, kept apart
        /// rather than as one combined string.
        /// </summary>
        public string Pos1 { get; set; }
        public string Pos2 { get; set; }
        public string Pos3 { get; set; }
        public string Pos4 { get; set; }
        public string Netmask1 { get; set; }
        public string Netmask2 { get; set; }
        public string Netmask3 { get; set; }
        public string Netmask4 { get; set; }
        public string Gateway1 { get; set; }
        public string Gateway2 { get; set; }
        public string Gateway3 { get; set; }
        public string Gateway4 { get; set; }
        public string Language { get; set; }
        public string Torqueunit { get; set; }
        public string Direction { get; set; }
        public string Speedreduction { get; set; }
        public string Freestart { get; set; }
        public string Beeperactive { get; set; }
        public string Print { get; set; }
        /// <summary>
        /// This is the only property whose name mixes case and uses an underscore.
        /// Ast11SettingsAlgorithm renames the lower-cased key to exactly this spelling, so the
        /// property name and the posted key must stay identical.
        /// </summary>
        public string WZ_Kalibrierwert { get; set; }
        public string Maintenance_interval { get; set; }
        public string Curvenum { get; set; }
        public string Transratio { get; set; }
        public string Efficiency { get; set; }
        public string Directchange { get; set; }
        public string Startart { get; set; }
        public string Loststartsig { get; set; }
        public string Artprogwahl { get; set; }
        public string Pchoice { get; set; }
        public string Scanmask { get; set; }
        /// <summary>
        /// Fifteen numbered from/to pairs follow, 01 to 15. Each pair is two separate strings, and
        /// nothing here checks that a from value and its to value agree.
        /// </summary>
        public string Bcprg01from { get; set; }
        public string Bcprg01to { get; set; }
        public string Bcprg02from { get; set; }
        public string Bcprg02to { get; set; }
        public string Bcprg03from { get; set; }
        public string Bcprg03to { get; set; }
        public string Bcprg04from { get; set; }
        public string Bcprg04to { get; set; }
        public string Bcprg05from { get; set; }
        public string Bcprg05to { get; set; }
        public string Bcprg06from { get; set; }
        public string Bcprg06to { get; set; }
        public string Bcprg07from { get; set; }
        public string Bcprg07to { get; set; }
        public string Bcprg08from { get; set; }
        public string Bcprg08to { get; set; }
        public string Bcprg09from { get; set; }
        public string Bcprg09to { get; set; }
        public string Bcprg10from { get; set; }
        public string Bcprg10to { get; set; }
        public string Bcprg11from { get; set; }
        public string Bcprg11to { get; set; }
        public string Bcprg12from { get; set; }
        public string Bcprg12to { get; set; }
        public string Bcprg13from { get; set; }
        public string Bcprg13to { get; set; }
        public string Bcprg14from { get; set; }
        public string Bcprg14to { get; set; }
        public string Bcprg15from { get; set; }
        public string Bcprg15to { get; set; }
        public string Site { get; set; }
        public string Cockpitftp { get; set; }
    }
}
