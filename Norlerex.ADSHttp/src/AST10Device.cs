/*
 * Sets up, for one device on TCP port 80, the request helpers that the ASTDevice base class works
 * with: each helper gets the base _url plus a fixed query string, and all but the two program-info
 * helpers then open their own socket to the same endpoint. Afterwards it fills the VersionParams,
 * ToolParams and SystemParams name lists. All steps share one try block, so an exception, for
 * example a FormatException when aURL is not a valid IP address, is logged and every field after
 * the failing step stays unassigned.
 */
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.Functions.ProgramInfo;
using Norlerex.DCON.Server;
using System.Net;
using AST10 = Norlerex.ADSHttp.ASTCommon.XP.AST10;

namespace Norlerex.ADSHttp
{
    internal class AST10Device: ASTDevice
    {
        public AST10Device(string aURL) : base(aURL)
        {
            try
            {
                // aURL goes both to the base constructor and to IPAddress.Parse here, so it must
                // be a bare address rather than a full URL; parsing comes first, so a bad value
                // leaves all helpers unset.
                IPEndPoint iPEnd = new IPEndPoint(IPAddress.Parse(aURL), 80);
                // Helpers are created and have OpenNewSocket called in pairs, so if a constructor
                // or socket call throws, no later helper is created or given a socket.
                versionData = new ASTVersionData(_url, "site=-&request=-&mode=1");
                versionData.OpenNewSocket(iPEnd);
                toolData = new ASTToolData(_url, "site=-&request=00&mode=1");
                toolData.OpenNewSocket(iPEnd);
                systemData = new AST10.AST10SystemData(_url, "site=-&request=01&mode=1", "site=ex&cmd=set");
                systemData.OpenNewSocket(iPEnd);
                progData = new ASTProgData(_url, "site=p", "site=p");
                progData.OpenNewSocket(iPEnd);
                readtimeData = new AST10.AST10ReadTimeData(_url, "site=-&request=219&mode=1");
                readtimeData.OpenNewSocket(iPEnd);
                settimeData = new AST10.AST10SetTimeData(_url, "site=219&mode=1");
                settimeData.OpenNewSocket(iPEnd);
                actualData = new ASTActualData(_url, "site=13&dlfile=/mnt/mmc/finaldata/actual.csv");
                actualData.OpenNewSocket(iPEnd);
                specialLimitData = new AST10.AST10SpecialLimitData(_url, "changeprog=1&site=10&add=&steps=&marked=&where=a&program=1&torqueunit=0&head_title=");
                specialLimitData.OpenNewSocket(iPEnd);
                curveData = new ASTCurveData(_url, "site=13&dlfile=/mnt/mmc/curvedata/graph.bin&dltype=");
                curveData.OpenNewSocket(iPEnd);
                backupSysSettings = new ASTBackupSysSettings(_url, "site=2s&dltype=set");
                backupSysSettings.OpenNewSocket(iPEnd);
                backupScrewProgs = new ASTBackupScrewProgs(_url, "site=3s&dltype=prog");
                backupScrewProgs.OpenNewSocket(iPEnd);
                restoreScrewProgs = new AST10.AST10RestoreScrewProgs(_url, "site=3r");
                restoreScrewProgs.OpenNewSocket(iPEnd);
                deleteAllScrewProgs = new AST10.AST10DeleteAllScrewProgs(_url, "site=3d&cmd=delprog");
                deleteAllScrewProgs.OpenNewSocket(iPEnd);

                // Unlike the helpers above, these two get no OpenNewSocket call here, and both use
                // the same query ending in an empty program= value.
                GetProgramInfo = new ASTGetProgramInfo(_url, "site=getprg&program=");
                GetProgramInfoEx = new ASTGetProgramInfoEx(_url, "site=getprg&program=");

                VersionParams = new string[] {
                    "versionhs",
                    "versionlt",
                    "versionsl",
                    "WZ_SchrauberTyp",
                    "syssernum",
                    "WZ_Seriennummer",
                    "versionbs"
                };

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
                    "Schraubzyklen"
                };

                // 33 names; AST11Device replaces this list with one that adds date and time after
                // transratio, and replaces ToolParams too, but keeps VersionParams as set here.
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
            catch(System.Exception e)
            {
                Logger.LogError("AST10Device-> " + e.Message);
            }
        }
    }
}
