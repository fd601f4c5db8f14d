/*
 * Builds the client for one ComCenter 10 controller reached over HTTP. The constructor pairs each
 * kind of controller data with its own request string against the shared base URL. It also lists
 * which parameter names belong to the version, tool and system groups. The Read, Write and Load
 * calls that ComCenter10 makes on this device come from ASTDevice. An exception while building
 * these objects is logged rather than thrown, so the constructor still returns a device whose
 * remaining fields are left unset.
 */
using System;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.AST10;
using Norlerex.ADSHttp.ASTCommon.XP.AST40;


namespace Norlerex.ADSHttp
{
    #region Device
    sealed class CC10Device : ASTDevice
    {
        public CC10Device( string aURL )
            : base( aURL )
        {
            try
            {
                // Every data object gets the same base URL plus its own query string; system data
                // also takes a second query string.
                versionData = new ASTVersionData( _url, "site=-&request=01&screwdriver=&mode=1" );
                systemData = new AST40SystemData( _url, "site=-&request=2&screwdriver=&mode=1", "site=ex&cmd=set" );
                actualData = new ASTActualData( _url, "site=13&dlfile=/mnt/mmc/finaldata/actual.csv" );
                // The curve template holds {0} in two places, so it still needs a value filled in
                // before it can be used as a request.
                curveData = new ASTCurveData( _url, "site=12&dlfile=/mnt/mmc/curvedata{0}/graph.bin&anzeige=1&screwdriver={0}&dltype=" );
                readtimeData = new AST10ReadTimeData( _url, "site=-&request=219&mode=1" );
                settimeData = new AST10SetTimeData( _url, "site=219&mode=1" );

                // WZ_SchrauberTyp sits in both the version and tool lists, and versionhs and
                // versionlt sit in both the version and system lists.
                VersionParams = new string[] { "versionhs", "versionlt", "versionsl", "WZ_SchrauberTyp" };
                ToolParams = new string[] { "WZ_SchrauberTyp", "Seriennummer", "slversionhw", "slversionsw", "WZ_Drehmoment_Min", "WZ_Drehmoment_Max", "WZ_MINN", "WZ_MAXN", "AW_Momenthaltezeit", "AW_Positionshaltezeit", "motorcur-cal", "meassys1-snr", "meassys1-sv", "meassys1-cal", "meassys2-snr", "meassys2-sv", "meassys2-cal" };
                SystemParams = new string[] { "torqueunit", "direction", "pos1", "pos2", "pos3", "pos4", "print", "pchoice", "directchange", "efficiency", "transratio", "date", "time", "netmask1", "netmask2", "netmask3", "netmask4", "freestart", "speedreduction", "progselkey", "beeperactive", "pbactive", "gateway1", "gateway2", "gateway3", "gateway4", "macaddr", "pbaddress", "baudrate", "startart", "type_pgwahl", "pgwahl_lines", "loststartsig", "versionhs", "versionlt" };

            }
            catch (Exception e)
            {
                DCON.Server.Logger.LogError("CC10Device->" + e.Message);
            }
        }

        public override string Type
        {
            get
            {
                String type = this.GetType().ToString();
                // Takes the four characters after the last dot of the runtime type name, e.g.
                // "Norlerex.ADSHttp.CC10Device" gives "CC10".
                return type.Substring(type.LastIndexOf(".") + 1, 4);
            }
        }

    }
 
    #endregion
}
