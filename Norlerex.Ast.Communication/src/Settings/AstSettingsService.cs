/*
 * Changes the screwdriving program of a device after detecting its hardware type and choosing a
 * matching sender. Each public call runs hardware detection again, so calling
 * CanChangeScrewdrivingProgram and then SetScrewDrivingProgramAsync queries the device twice.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.Settings.Algorithms;

namespace Norlerex.Ast.Communication.Settings
{
    public class AstSettingsService : IAstSettingsService
    {
        private readonly IAlgorithmForSendingSettings AlgorithmForSettings;
        private readonly IHardwareDetectionService HardwareDetectionService;

        public AstSettingsService(IHardwareDetectionService hardwareDetectionService,
            IAlgorithmForSendingSettings algorithmForSettings)
        {
            HardwareDetectionService = hardwareDetectionService;
            AlgorithmForSettings = algorithmForSettings;
        }

        public async Task<bool> SetScrewDrivingProgramAsync(string address, int programNumber,
            CancellationToken cancelToken, IDictionary<string,string> additionalValues)
        {
            var downloader = await GetSender(address, cancelToken);
            // For unsupported hardware this resolves to the fallback sender, which returns false
            // instead of throwing.
            return await downloader.SetProgrammNumberAsync(address, programNumber, cancelToken, additionalValues);
        }

        public async Task<bool> CanChangeScrewdrivingProgram(string address, CancellationToken cancelToken)
        {
            var downloader = await GetSender(address, cancelToken);
            // Compares the exact runtime type, so only the fallback itself counts as unable to
            // change the program.
            return downloader.GetType() !=
                         typeof(Algorithms.Implementations.Default.DefaultSettingsAlgorithm);
        }

        private async Task<IConcreteSenderForSettings> GetSender(string address, CancellationToken cancelToken)
        {
            // Detection failures propagate to the caller; the Ast5 sender, by contrast, turns its
            // own errors into false.
            var hardwareType = await HardwareDetectionService.DetectHardwareTypeAsync(address, cancelToken);
            return AlgorithmForSettings.GetSenderFor(hardwareType);
        }
    }
}
