/*
 * Defines how each function of an AST40 controller is reached and which parameter names its
 * version, tool and system data report. The constructor builds one request object per function,
 * each bound to the base-class URL and its own query string, and then fills the three name arrays.
 * Compared with AST10Device, it uses AST40-specific classes for tool, system, restore and time
 * data but keeps the AST10 delete-all class. It also uses named request values where AST10Device
 * uses numeric ones, and it opens no sockets itself.
 */
using System;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.AST40;
using Norlerex.ADSHttp.ASTCommon.XP.AST10;
using Norlerex.ADSHttp.ASTCommon.XP.Functions.ProgramInfo;

namespace Norlerex.ADSHttp
{
    /// <summary>
    /// Created by AST40 from the address string and used only through the ASTDevice members it
    /// assigns.
    /// </summary>
    internal sealed class AST40Device : ASTDevice
    {
        #region constructor
        //---------------------------------------------------------------------
        //constructor of AST40
        public AST40Device(string aURL)
          : base(aURL)
        {
            // Every request object receives _url, which the base constructor set from aURL, so the
            // base constructor must run first. systemData and progData take a second query string;
            // for systemData, that second string carries cmd=set.
            try
            {
                //Versions-Daten
                versionData = new ASTVersionData(_url, "site=-&request=sysdata&args=&mode=1");

                //Werkzeug-Daten
                toolData = new AST40ToolData(_url, "site=-&request=tooldata&mode=1");

                //System-Daten
                systemData = new AST40SystemData(_url, "site=-&request=syssettings&mode=1", "site=ex&cmd=set");

                //Programm
                progData = new ASTProgData(_url, "site=p", "site=p");

                //actual
                actualData = new ASTActualData(_url, "site=13&dlfile=/mnt/mmc/finaldata/actual.csv");

                //curve
                curveData = new ASTCurveData(_url, "site=12&dlfile=/mnt/mmc/curvedata/graph.bin&dltype=");

                //Schraubprogramm-Backup
                backupScrewProgs = new ASTBackupScrewProgs(_url, "site=prgbackup&dltype=prog&mode=1");

                //Sys_Settings
                backupSysSettings = new ASTBackupSysSettings(_url, "site=syssetbackup&dltype=set");

                //Schraubprogramm-Restore
                restoreScrewProgs = new AST40RestoreScrewProgs(_url, "site=prgrestore&mode=1");

                // Alle vorhandene Schraubprogramme löschen
                deleteAllScrewProgs = new AST10DeleteAllScrewProgs(_url, "site=prgremall&cmd=delprog&mode=1");

                // The plain and extended program-info requests share one query that ends in an
                // empty program= value. They differ only in the request class used.
                GetProgramInfo = new ASTGetProgramInfo(_url, "site=getprg&program=");
                GetProgramInfoEx = new ASTGetProgramInfoEx(_url, "site=getprg&program=");

                //read time
                readtimeData = new AST40ReadTimeData(_url, "site=-&request=datetime&mode=1");

                //set time
                settimeData = new AST40SetTimeData(_url, "site=datetime&mode=1");

                // echo version
                VersionParams = new string[] {
						"devname",		//name of device
						"devtype", 		//type of device
            "versionhs_hw",
            "versionhs_sw",
            "versionlt_hw",
            "versionlt_sw",
            "versiondisp", // Display
            "versionflexio_hw",
            "versionflexio_sw",
						"mainip",
						"mainmac",
						"dispip",
						"dispmac",
						"gateway", 		// gateway
						"netmask", 		// netmask
						"fieldbustype",		//Fieldbus type
						"serialnumber_hs"
                };

                // echo tool config
                ToolParams = new string[] {
            "WZ_SchrauberTyp",
            "Seriennummer",
            "slversionhw",
            "slversionsw",
						"WZ_Drehmoment_Min",
						"WZ_Drehmoment_Max",
            "WZ_Kal_Min",
            "WZ_Kal_Max",
            "WZ_MINN",
            "WZ_MAXN",
						"AW_Momenthaltezeit",
            "AW_Positionshaltezeit",
            "motorcur-cal",
            "meassys1-snr",
            "meassys1-sv",
            "meassys1-cal",
            "meassys2-snr",
            "meassys2-sv",
            "meassys2-cal",
         };

                // Address-like system settings are split into four numbered names each (netmask1
                // to netmask4, gateway1 to gateway4, dispip1 to dispip4). VersionParams, by
                // contrast, lists gateway and netmask as single names.
                SystemParams = new string[] {
						"devname",
						"language",
						"torqueunit",
						"direction",
						"speedreduction",
						"beeperactive",
						"curvenum",
						"process_page",
						"printstring",
						"pos1",
						"pos2",
						"pos3",
						"pos4",
						"netmask1",
						"netmask2",
						"netmask3",
						"netmask4",
						"gateway1",
						"gateway2",
						"gateway3",
						"gateway4",
						"dispip1",
						"dispip2",
						"dispip3",
						"dispip4",
						"displayport"
          };
            }
            catch (Exception e)
            {
                // The catch logs and returns. Objects and arrays assigned before the failing step
                // keep their values, and the ones after it are left unset by this constructor.
                Norlerex.DCON.Server.Logger.LogError("AST40Device->" + e.Message);
            }
        }
        #endregion
    }
}
