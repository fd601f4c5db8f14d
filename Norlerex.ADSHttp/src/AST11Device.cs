/*
 * Builds the same request helpers as AST10Device, since the base constructor does all the endpoint
 * and helper setup, then replaces ToolParams and SystemParams with longer lists. The base
 * constructor catches its own exceptions, so these assignments still run even when the base setup
 * failed partway.
 */
using System;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp
{
    internal sealed class AST11Device: AST10Device
    {
        public AST11Device(string aURL) : base(aURL)
        {
            try
            {
                // Sixteen names: the base list's ten in the same order, followed by six more, from
                // last_maintenance to AW_Positionshaltezeit.
                ToolParams = new string[] {
                    "versionhs",
                    "WZ_SchrauberTyp",
                    "WZ_Kalibrierwert",
                    "WZ_Drehmoment_Min",
                    "WZ_Drehmoment_Max",
                    "WZ_MINN",
                    "WZ_MAXN",
                    "AW_Momenthaltezeit",
                    "Seriennummer",
                    "Schraubzyklen",
                    "last_maintenance",
                    "maintenance_interval",
                    "next_maintenance",
                    "KalBereich_Min",
                    "KalBereich_Max",
                    "AW_Positionshaltezeit"
                };
                // 35 names: the base's 33 with date and time inserted after transratio, so every
                // entry from netmask1 on sits two places later than in the base list.
                SystemParams = new string[] {
                    "torqueunit",
                    "direction",
                    "pos1",
                    "pos2",
                    "pos3",
                    "pos4",
                    "print",
                    "pchoice",
                    "directchange",
                    "efficiency",
                    "transratio",
                    "date",
                    "time",
                    "netmask1",
                    "netmask2",
                    "netmask3",
                    "netmask4",
                    "freestart",
                    "speedreduction",
                    "progselkey",
                    "beeperactive",
                    "pbactive",
                    "gateway1",
                    "gateway2",
                    "gateway3",
                    "gateway4",
                    "macaddr",
                    "pbaddress",
                    "baudrate",
                    "startart",
                    "type_pgwahl",
                    "pgwahl_lines",
                    "loststartsig",
                    "versionhs",
                    "versionlt"
                };
            }
            catch (Exception e)
            {
                Logger.LogError("AST11Device-> " + e.Message);
            }
        }
    }
}
