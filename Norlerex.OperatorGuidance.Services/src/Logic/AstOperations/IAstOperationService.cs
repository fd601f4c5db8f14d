using Norlerex.OperatorGuidance.Services.Data.PageCommands;
using System.Threading.Tasks;

namespace Norlerex.OperatorGuidance.Services.Logic.AstOperations
{
    /// <summary>
    /// Sets the controller's screwdriving program from the data of a page command when a change is
    /// required.
    /// </summary>
    public interface IAstOperationService
    {
        /// <summary>
        /// Sets the screw driving programm if needed.
        /// </summary>
        /// <param name="pageCommand">The page command to execute.</param>
        Task SetScrewDrivingProgrammIfNeeded(PageCommand pageCommand);
    }
}
