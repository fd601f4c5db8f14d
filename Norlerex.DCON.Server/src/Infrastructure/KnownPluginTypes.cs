/*
 * Supplies the name strings of known plugin types; all but BrowserDialog are fixed literals, while
 * BrowserDialog builds a BrowserPlugin through its non-public constructor on each read and returns
 * its Name.
 */
namespace Norlerex.DCON.Server.Infrastructure
{
    using System;
    using Norlerex.DCON.Server.LocalPlugins.Functions.BrowserWindow;

    /// <summary>
    /// Collection of PlugIns known by the system.
    /// </summary>
    public static class KnownPluginTypes
    {
        public static string AST10 => "AST10";

        public static string AST11 => "AST11";

        public static string AST12 => "AST12";

        public static string AST40 => "AST40";

        public static string ScrewingGraph => "Screwdriving Graph";

        public static string BrowserDialog => ((ADSDevice)Activator.CreateInstance(typeof(BrowserPlugin), nonPublic: true)).Name;

        public static string PKS => "PKS";
    }
}
