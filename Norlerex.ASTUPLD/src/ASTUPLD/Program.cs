/*
 * Command-line uploader that checks its arguments, configures language and console logging, and
 * registers device plugins from its own assemblies. It then asks ASTFactory for a device at the
 * given address. If the detected type matches the TYPE argument, it hooks the device's log and
 * failure events and sends one synchronous RestoreScrewPrograms write whose data is the file path.
 * Every outcome maps to an exit code: 0 on success, negative values for argument, type or upload
 * errors, and 1 when an exception escapes the upload.
 */
using System;
using System.Collections.Generic;
using Norlerex.ADSHttp.AST;
using Norlerex.ADSHttp.AST12.XP;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Infrastructure;
using Norlerex.UI.Language;
using System.IO;
using System.Text;
using System.Net;
using System.Reflection;
using Norlerex.Common;

namespace Norlerex.ASTUPLD
{
    internal static class Program
    {
        /// <summary>
        /// Display text only, used in the usage and unsupported-type messages. The accepted types
        /// are whatever ASTFactory.Get returns a device for.
        /// </summary>
        private const string SupportedDevices =  "'AST10','AST11', 'AST12','AST40' or 'ASTi40'";
        /// <summary>
        /// Plugins keyed by the Name each device reports. LoadLocalPlugins fills this table before
        /// ASTFactory.Get reads it, and the first entry for a name is kept.
        /// </summary>
        private static readonly Dictionary<String, PluginInfo> LoadedPlugins = new Dictionary<string, PluginInfo>();

        [STAThread]
        static int Main(string[] args)
        {
            // Fewer than three arguments ends with exit code -1; any arguments after the third are
            // ignored.
            if (args.Length < 3)
            {
                PrintUsage();
                return -1;
            }
            var ipOfController = args[0];
            // Trimmed here and later compared case-insensitively with the trimmed detected type,
            // so "ast40" matches a device reporting "AST40 ".
            var typeOfController = args[1].Trim();
            var fileToUpload = args[2];

            var preCheckResult = ParameterValidityCheck(ipOfController, fileToUpload);
            // ParameterValidityCheck returns 1 when both checks pass, so only its negative codes
            // end the program here.
            if (preCheckResult < 0)
            {
                return preCheckResult;
            }

            // The plugin table must be filled before ASTFactory.Get consults it, and plugin
            // discovery already constructs device instances, so language settings come first.
            SetLanguageOptions();
            LoadLocalPlugins();
            ConfigureLogOptions();

            var msg = new MessageBuffer
            {
                rAddr = null,
                invokeId = 0,
                slot = 1,
                indexGroup = 0x1000,
                indexOffset = 0,
                data = Encoding.ASCII.GetBytes(ipOfController)
            };

            var device = ASTFactory.Get(msg, LoadedPlugins);
            // A null device ends with -2, the same code an invalid IP address gets.
            if (device != null)
            {
                if (!(typeOfController.Equals(device.Type.Trim(), StringComparison.InvariantCultureIgnoreCase)))
                {
                    Console.WriteLine("Error: The device Types do not match: Type detected:'" + device.Type + "', type passed as parameter:'" + typeOfController + "'");
                    return -4;
                }

                try
                {
                    // The handlers are attached before the write so that messages raised during
                    // the upload reach FormFunctions.
                    device._LoggerNotification += FormFunctions.LoggerItemAdd;
                    device._LoggerNotificationEx += FormFunctions.LoggerItemAddEx;
                    device.DeviceCreateFailure += OnDeviceCreateFailure;

                    // Data holds the file path, not the file contents. It is encoded as UTF-8 so
                    // that non-ASCII characters in the path survive instead of becoming '?' as
                    // ASCII encoding would make them.
                    MessageBuffer uploadRequest = new MessageBuffer
                    {
                        rAddr = null,
                        invokeId = 0,
                        MustSendAnswerToPLC = false, //nicht senden
                        indexGroup = AST_WriteOffsets.RestoreScrewPrograms,
                        indexOffset = 1, //0 fuer AST30 & 1-Write fuer AST40
                        data = Encoding.UTF8.GetBytes(fileToUpload)
                    };

                    // The outcome is read from adsError after the call returns, not from a return
                    // value. Any non-zero value counts as a failed upload.
                    device.Write_Synchronous(uploadRequest);

                    if (device.adsError != 0)
                    {
                        Console.WriteLine("Error: " + device.adsError);
                        return -5;
                    }

                    Console.WriteLine("Upload successful!");
                    return 0;
                }
                catch (Exception ex)
                {
                    // Exceptions from hooking the events or from the write give exit code 1, a
                    // positive internal-error code as listed in PrintUsage.
                    Console.WriteLine(ex.Message);
                    return 1;
                }
            }
            else
            {
                Console.WriteLine("Error: unsupported device type: '"+ typeOfController + "'. Supported are " + SupportedDevices);
                return -2;
            }

        }

        /// <summary>
        /// Returns -2 for an address that IPAddress.TryParse rejects, -3 for a missing file, and 1
        /// otherwise. TryParse also accepts IPv6 and shorthand such as "10.1", which it reads as
        /// 10.0.0.1. File.Exists is false for a directory or an inaccessible path.
        /// </summary>
        private static int ParameterValidityCheck(string ipOfController, string fileToUpload)
        {
            var ipCheck = IPAddress.TryParse(ipOfController, out var ip);
            if(!ipCheck)
            {
                Console.WriteLine("Error: Invalid IP Address.");
                return -2;
            }
            if (!File.Exists(fileToUpload))
            {
                Console.WriteLine("Error: The specified file '" + fileToUpload+ "' does not exist!"); 
                return -3;
            }
            return 1;
        }

        private static void SetLanguageOptions()
        {
            LanguageSettings.Language = "en";
            LanguageSettings.LanguageFile = "translation.csv";
            LanguageSettings.Separator = ',';
            LanguageSettings.LoadFromDisk = false;
        }

        private static void ConfigureLogOptions()
        {
            // Every message category is switched on. Calling this method twice would attach the
            // console handlers twice and print each message twice.
            FormFunctions.ShowDebugMessages = true;
            FormFunctions.ShowInformations = true;
            FormFunctions.ShowWarnings = true;
            FormFunctions.ShowErrors = true;
            FormFunctions.ShowSuccess = true;
            FormFunctions.AppendLogItemEvent += astupld_AppendLogItem;
            FormFunctions.AppendLogItemExEvent += astupld_AppendLogItemEx;
        }


        private static void OnDeviceCreateFailure(MessageBuffer msg, uint slot)
        {
            Logger.LogWarning("[astupld.OnDeviceCreateFailure] There is no class instance for this slot:"+ slot);
        }


        private static void astupld_AppendLogItemEx(string message, LogMessageType type)
        {
            // Known types get a prefix; any other type prints the bare message.
            switch (type)
            {
                case LogMessageType.Information:
                    Console.WriteLine("Information: " + message);
                    break;
                case LogMessageType.Warning:
                    Console.WriteLine("Warning: " + message);
                    break;
                case LogMessageType.Error:
                    Console.WriteLine("Error: " + message);
                    break;
                case LogMessageType.OK:
                    Console.WriteLine("Success: " + message);
                    break;
                default:
                    Console.WriteLine(message);
                    break;
            }
        }
        private static void astupld_AppendLogItem(String message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// The return codes listed here must stay in step with Main and ParameterValidityCheck.
        /// Note that -2 covers both an invalid address and an unsupported type.
        /// </summary>
        static private void PrintUsage()
        {
            Console.WriteLine("----------------------------------------------------------------");
            Console.WriteLine(string.Format("ASTUPLD - Version {0} (C) 2014-{1} Example Industries GmbH & Co.", AssemblyInfo.AssemblyVersion, DateTime.Now.Year));
            Console.WriteLine("Universal backup file uploader for ASTxx Sequence Controllers");
            Console.WriteLine("----------------------------------------------------------------");
            Console.WriteLine("usage:  astupld.exe IP TYPE FILE\n");
            Console.WriteLine("   IP   =   IP-Address of device");
            Console.WriteLine("   TYPE =   " + SupportedDevices);
            Console.WriteLine("   FILE =   full path to file which should be uploaded");
            Console.WriteLine("           (if path contains spaces please surround it with quotation marks)");
            Console.WriteLine("\nPossible Return values:");
            Console.WriteLine("'0' : Success");
            Console.WriteLine("'-1': count of command line parameters is wrong");
            Console.WriteLine("'-2': invalid IP address / unsupported device type");
            Console.WriteLine("'-3': file does not exist");
            Console.WriteLine("'-4': device type does not match");
            Console.WriteLine("'-5': upload failed.");
            Console.WriteLine("any positive value: internal error code");
        }

        static private void LoadLocalPlugins()
        {
            // The handler is attached only for these scans so later plugin searches do not fill
            // LoadedPlugins.
            PluginLoader.PluginFound += PluginLoader_LocalPluginFound;
            // Scans the assemblies that define AST40 and AST12 for IADSDevice types. If a name is
            // found in both, the entry from the first scan is kept.
            PluginLoader.FindPluginType(typeof(AST40).Assembly);
            PluginLoader.FindPluginType(typeof(AST12).Assembly);
            PluginLoader.PluginFound -= PluginLoader_LocalPluginFound;
        }

        static private void PluginLoader_LocalPluginFound(PluginInfo plugin)
        {
            // Skipping a name that is already present keeps Dictionary.Add from throwing on
            // duplicates, so the first plugin registered under a name wins.
            if (LoadedPlugins.ContainsKey(plugin.Name))
            {
                return;
            }
            else
            {
                LoadedPlugins.Add(plugin.Name, plugin);
            }
        }
    }


}
