/*
 * Switches tool enabling on and off for the screwdriving controllers of a component, choosing the
 * call by the configured connection type. Every public operation except EnableProgramSelection
 * first checks ShouldHandle and does nothing when it is false. Enable switches on the controller
 * at one address for a page's program, and DisableAllTools switches off every address the
 * component uses. The DuringProcess variants supply a default page command, or skip disabling when
 * only one address is in use.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.Settings;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.OperatorGuidance.Services.Data.PageCommands;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic.AstOperations;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.AST12;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.AST40;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.GeneralSettings;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.ToolSettings;

namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable
{
    public class ToolEnableService : IToolEnableService
    {
        private readonly IUserConfiguration UserConfiguration;
        private readonly ComCenterToolSettingsAlgorithm ComCenterToolSettings;
        private readonly ComCenterGeneralSettingsAlgorithm ComCenterGeneralSettings;
        private readonly Ast12ToolSettings Ast12ToolSettings;
        private readonly IAstSettingsService AstSettingsService;
        private readonly AllIpAdresses AllIpAdresses;
        private readonly IAstOperationService AstOperationService;
        private readonly Ast40ToolEnableService Ast40ToolEnableService;

        public ToolEnableService(IUserConfiguration userConfiguration, ComCenterToolSettingsAlgorithm comCenterToolSettings, ComCenterGeneralSettingsAlgorithm comCenterGeneralSettingsAlgorithm, 
            Ast12ToolSettings ast12ToolSettings, IAstSettingsService astSettingsService, AllIpAdresses allIpAdresses, IAstOperationService astOperationService, Ast40ToolEnableService ast40ToolEnableService)
        {
            UserConfiguration = userConfiguration;
            ComCenterToolSettings = comCenterToolSettings;
            ComCenterGeneralSettings = comCenterGeneralSettingsAlgorithm;
            Ast12ToolSettings = ast12ToolSettings;
            AstSettingsService = astSettingsService;
            AllIpAdresses = allIpAdresses;
            AstOperationService = astOperationService;
            Ast40ToolEnableService = ast40ToolEnableService;
        }

        /// <summary>
        /// Runs even when ShouldHandle is false.
        /// </summary>
        public async Task EnableProgramSelection(string ipAdresse)
        {
            await ComCenterGeneralSettings.SetHttpProgramChoice(ipAdresse);
        }

        public async Task Enable(string ipAdresse, PageCommand pageCommand)
        {
            if (!ShouldHandle) return;

            // The branches are exclusive; in the ComCenter ED branch the address is not used,
            // because AstOperationService gets only the page command.
            if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkComcenterEd)
            {
                await AstOperationService.SetScrewDrivingProgrammIfNeeded(pageCommand);
            }
            else if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst12)
            {
                // ActivePageProgramNumber.Value throws InvalidOperationException when the page
                // command has no program number; the same holds in the fallback branch below.
                await Ast12ToolSettings.Enable(ipAdresse, pageCommand.ActivePageProgramNumber.Value);
            }
            else if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst40)
            {
                await Ast40ToolEnableService.Enable(ipAdresse);
            }
            else
            {
                // Of the types ShouldHandle admits, only NetworkAst11 and None reach this branch,
                // which sets freestart to 1 together with the page's program number.
                var dictonary = new Dictionary<string, string>();
                dictonary["freestart"] = "1";
                await AstSettingsService.SetScrewDrivingProgramAsync(ipAdresse, pageCommand.ActivePageProgramNumber.Value, CancellationToken.None, dictonary);

                if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst5)
                {
                    await AstSettingsService.SetScrewDrivingProgramAsync(ipAdresse, pageCommand.ActivePageProgramNumber.Value, CancellationToken.None, dictonary);
                }
            }
        }

        public async Task EnableDuringProcess(string ipAdresse, PageCommand pageCommand, Guid buildableCompomentId)
        {
            if (!ShouldHandle) return;

            // A missing page command becomes one with program 1, so a caller without a page still
            // enables the tool.
            if (pageCommand == null) await Enable(ipAdresse, new PageCommand {ActivePageProgramNumber = 1});
            else await Enable(ipAdresse, pageCommand);
        }

        public async Task DisableAllToolsDuringProcess(Guid buildableCompomentId)
        {
            if (!ShouldHandle) return;

            var currentIpAdresses = AllIpAdresses.GetAllIpAdresses(buildableCompomentId);
            // With exactly one address the tool stays enabled. With none, the call below loops
            // over nothing, and with two or more, for example three, all three are disabled.
            if (currentIpAdresses.Count == 1)
            {
                return;
            }

            await DisableAllTools(buildableCompomentId);
        }

        public async Task DisableAllTools(Guid buildableCompomentId)
        {
            if (!ShouldHandle) return;

            // Addresses are handled one after another; an exception at one address stops the loop
            // and leaves the remaining addresses as they were.
            foreach (var currentIpAdress in AllIpAdresses.GetAllIpAdresses(buildableCompomentId))
            {
                if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkComcenterEd)
                {
                    // In the ComCenter settings algorithm, this returns true without contacting
                    // the device.
                    await ComCenterToolSettings.DisableTool(currentIpAdress);
                }
                else if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst12)
                {
                    await Ast12ToolSettings.DisableTool(currentIpAdress);
                }
                else if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst40)
                {
                    await Ast40ToolEnableService.DisableTool(currentIpAdress);
                }
                else
                {
                    // Disabling writes freestart 0 under program 1, whatever program was active.
                    var dictonary = new Dictionary<string, string>();
                    dictonary["freestart"] = "0";
                    await AstSettingsService.SetScrewDrivingProgramAsync(currentIpAdress, 1, CancellationToken.None, dictonary);
                }
            }
        }

        /// <summary>
        /// Evaluated on every access, so a change to the user configuration takes effect on the
        /// next call. Any connection type outside the five listed, for example NetworkAst5, turns
        /// the gated operations into no-ops.
        /// </summary>
        public bool ShouldHandle
        {
            get
            {
                if (UserConfiguration.DisableToolWhenNotInProcess && (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkComcenterEd ||
                                                                      UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst11 ||
                                                                      UserConfiguration.ConnectionTypeToUse == ConnectionType.None ||
                                                                      UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst12 ||
                                                                      UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkAst40))
                    return true;
                else return false;
            }
        }
    }
}
