/*
 * Holds one row of the ActivationStatus table and builds such a row from an ActivatableModule.
 */
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;

namespace Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage
{
    public sealed class ActivationStatusDb
    {
        public string ModuleId { get; set; }
        public string RequestKey { get; set; }
        public string ReleaseKey { get; set; }
        public bool IsActivated { get; set; }
        public string ShutdownKey { get; set; }
        public string PreviousShutDownKey { get; set; }
        public DateTime? ActivationIsValidUntil { get; set; }

        /// <summary>
        /// Copies the keys and the expiry straight across. IsActivated is true only for
        /// ActivationState.Activated, so any other state stores false. Unlike
        /// ActivatableModulesDb.Update, this keeps the expiry instead of clearing it.
        /// </summary>
        public static ActivationStatusDb FromViewModel(ActivatableModule viewModel)
        {
            return new ActivationStatusDb
            {
                ModuleId = viewModel.ModuleId,
                RequestKey = viewModel.RequestKey,
                ReleaseKey = viewModel.ReleaseKey,
                IsActivated = viewModel.State == ActivationState.Activated,
                ShutdownKey = viewModel.ShutDownKey,
                PreviousShutDownKey = viewModel.PreviousShutDownKey,
                ActivationIsValidUntil = viewModel.ActivationIsValidUntil
            };
        }
    }
}
