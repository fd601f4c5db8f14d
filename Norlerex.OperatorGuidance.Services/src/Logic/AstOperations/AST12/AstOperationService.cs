using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.Settings;
using Norlerex.OperatorGuidance.Services.Data.PageCommands;
using Norlerex.OperatorGuidance.Services.Infrastructure;

namespace Norlerex.OperatorGuidance.Services.Logic.AstOperations.AST12
{
    /// <summary>
    /// Selects the page's screwdriving program on the page's controller, and only when that
    /// controller is not already on it.
    /// </summary>
    public class AstOperationService : IAstOperationService
    {
        private readonly IAstSettingsService AstSettingsService;
        private readonly IUserConfiguration UserConfiguration;
        private readonly Dictionary<string, int> ProgramOfController = new Dictionary<string, int>();

        public AstOperationService(IAstSettingsService astSettingsService, IUserConfiguration userConfiguration)
        {
            AstSettingsService = astSettingsService;
            UserConfiguration = userConfiguration;
        }

        public async Task SetScrewDrivingProgrammIfNeeded(PageCommand pageCommand)
        {
            if (pageCommand?.ActivePageProgramNumber == null) return;

            var address = string.IsNullOrEmpty(pageCommand.IpAdressToUse) ? UserConfiguration.IpAdress : pageCommand.IpAdressToUse;
            var program = pageCommand.ActivePageProgramNumber.Value;
            if (ProgramOfController.TryGetValue(address, out var current) && current == program) return;

            if (await AstSettingsService.SetScrewDrivingProgramAsync(address, program, CancellationToken.None, new Dictionary<string, string>()))
            {
                ProgramOfController[address] = program;
            }
        }
    }
}
