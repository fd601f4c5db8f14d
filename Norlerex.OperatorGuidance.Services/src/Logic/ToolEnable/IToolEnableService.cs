using Norlerex.OperatorGuidance.Services.Data.PageCommands;
using System;
using System.Threading.Tasks;


namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable
{
    /// <summary>
    /// A tool enable handler. Callers should use it only when ShouldHandle is true for the current
    /// configuration.
    /// </summary>
    public interface IToolEnableService
    {
        /// <summary>
        /// Enables the program selection.
        /// </summary>
        /// <param name="ipAdresse">The ip adresse.</param>
        Task EnableProgramSelection(string ipAdresse);

        /// <summary>
        /// Enables the tool using page cmd data.
        /// </summary>
        /// <param name="ipAdresse">The ip address.</param>
        /// <param name="pageCommand">The page command.</param>
        Task Enable(string ipAdresse, PageCommand pageCommand);

        /// <summary>
        /// Enables the tool using page cmd data in the riute of an active process.
        /// </summary>
        /// <param name="ipAdresse">The ip address.</param>
        /// <param name="pageCommand">The page command.</param>
        /// <param name="buildableCompomentId">The current used buildable component.</param>
        Task EnableDuringProcess(string ipAdresse, PageCommand pageCommand, Guid buildableCompomentId);

        /// <summary>
        /// Disables all tools.
        /// </summary>
        /// <param name="buildableCompomentId">The current used buildable component.</param>
        Task DisableAllTools(Guid buildableCompomentId);

        /// <summary>
        /// Disables all tools during a aktive process.
        /// </summary>
        /// <param name="buildableCompomentId">The current used buildable component.</param>
        Task DisableAllToolsDuringProcess(Guid buildableCompomentId);

        /// <summary>
        /// Gets if the handler should handle the enable or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if the handler should handle the enable; otherwise, <c>false</c>.
        /// </value>
        bool ShouldHandle { get; }
    }
}
