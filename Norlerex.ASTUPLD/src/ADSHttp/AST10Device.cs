/*
 * Defines how each function of an AST10 controller is reached. The constructor first builds one
 * endpoint on port 80 of the given address. It then creates one request object per function, each
 * bound to the base URL and a query string, and gives most of them a socket to that endpoint
 * through OpenNewSocket right after creation. It also fills the version, tool and system
 * parameter-name arrays. Unlike AST40Device, it uses numeric request values and adds special limit
 * data.
 */
using System;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.AST10;
using Norlerex.ADSHttp.ASTCommon.XP.Functions.ProgramInfo;
using System.Net;

namespace Norlerex.ADSHttp
{
    /// <summary>
    /// Unlike AST40Device, this class is not sealed, so other device classes can derive from it.
    /// </summary>
    internal class AST10Device : ASTDevice
    {
        #region constructor
        //---------------------------------------------------------------------
        //constructor of AST10
        public AST10Device(string aURL)
          : base(aURL)
        {
            try
            {
                // The endpoint is built before any request object. IPAddress.Parse accepts only an
                // address literal, so a host name such as "controller1" throws FormatException,
                // and the catch runs with none of the request objects assigned.
                IPEndPoint ep = new IPEndPoint(IPAddress.Parse(aURL), 80);

                //Versions-Daten
                versionData = new ASTVersionData(_url, "site=-&request=-&mode=1");
                // The object must exist before its socket is opened. A throw at any step stops the
                // rest of the list.
                versionData.OpenNewSocket(ep);

                //Werkzeug-Daten
                toolData = new ASTToolData(_url, "site=-&request=00&mode=1");
                toolData.OpenNewSocket(ep);

                //System-Daten
                systemData = new AST10SystemData(_url, "site=-&request=01&mode=1", "site=ex&cmd=set");
                systemData.OpenNewSocket(ep);

                //Programm
                progData = new ASTProgData(_url, "site=p", "site=p");
                progData.OpenNewSocket(ep);

                //read time
                readtimeData = new AST10ReadTimeData(_url, "site=-&request=219&mode=1");
                readtimeData.OpenNewSocket(ep);

                //set time
                settimeData = new AST10SetTimeData(_url, "site=219&mode=1");
                settimeData.OpenNewSocket(ep);

                //actual
                actualData = new ASTActualData(_url, "site=13&dlfile=/mnt/mmc/finaldata/actual.csv");
                actualData.OpenNewSocket(ep);

                //special limit data
                specialLimitData = new AST10SpecialLimitData(_url, "changeprog=1&site=10&add=&steps=&marked=&where=a&program=1&torqueunit=0&head_title=");
                specialLimitData.OpenNewSocket(ep);

                //curve
                curveData = new ASTCurveData(_url, "site=13&dlfile=/mnt/mmc/curvedata/graph.bin&dltype=");
                curveData.OpenNewSocket(ep);

                //Sys_Settings
                backupSysSettings = new ASTBackupSysSettings(_url, "site=2s&dltype=set");
                backupSysSettings.OpenNewSocket(ep);

                //Schraubprogramm-Backup
                backupScrewProgs = new ASTBackupScrewProgs(_url, "site=3s&dltype=prog");
                backupScrewProgs.OpenNewSocket(ep);

                //Schraubprogramm-Restore
                restoreScrewProgs = new AST10RestoreScrewProgs(_url, "site=3r");
                restoreScrewProgs.OpenNewSocket(ep);

                // Alle vorhandene Schraubprogramme löschen
                deleteAllScrewProgs = new AST10DeleteAllScrewProgs(_url, "site=3d&cmd=delprog");
                deleteAllScrewProgs.OpenNewSocket(ep);

                GetProgramInfo = new ASTGetProgramInfo(_url, "site=getprg&program=");
                GetProgramInfoEx = new ASTGetProgramInfoEx(_url, "site=getprg&program=");

                // These version names have no _hw/_sw split and include tool fields such as
                // WZ_SchrauberTyp and versionhs, which also appear in ToolParams.
                VersionParams = new string[] {
                "versionhs",
                "versionlt",
                "versionsl",
                "WZ_SchrauberTyp",
                "syssernum",
                "WZ_Seriennummer",
                "versionbs",  // Dlv- and mmc - Software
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
						"Schraubzyklen",
					   };

                // The system names mix settings with version fields (versionhs, versionlt) and
                // split netmask and gateway into four numbered names each.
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
            catch (Exception e)
            {
                // The exception is logged and swallowed, so a partly built device goes back to
                // AST10, which still calls Load on it.
                Norlerex.DCON.Server.Logger.LogError("AST10Device-> " + e.Message);
            }

        }
        #endregion
    }
}
