/*
 * Contract to switch the screwdriving program at an address, passing additional key-value
 * settings, and to ask whether the program can be changed.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.Settings
{
    public interface IAstSettingsService
    {
        Task<bool> SetScrewDrivingProgramAsync(string address, int programNumber, CancellationToken cancelToken, IDictionary<string, string> additionalValues);
        Task<bool> CanChangeScrewdrivingProgram(string address, CancellationToken cancelToken);
    }
}
