/*
 * Holds the stored activation status of one module as a flat record, which FromViewModel builds
 * from a module.
 */
using System;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;

namespace Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage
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
        /// Copies the keys and the validity date one to one. The activation state collapses to a
        /// flag, so any state other than Activated becomes false.
        /// </summary>
        public static ActivationStatusDb FromViewModel(ActivatableModule viewModel)
        {
            var model = new ActivationStatusDb();
            model.ModuleId = viewModel.ModuleId;
            model.RequestKey = viewModel.RequestKey;
            model.ReleaseKey = viewModel.ReleaseKey;
            model.IsActivated = viewModel.State == ActivationState.Activated;
            model.ShutdownKey = viewModel.ShutDownKey;
            model.PreviousShutDownKey = viewModel.PreviousShutDownKey;
            model.ActivationIsValidUntil = viewModel.ActivationIsValidUntil;
            return model;
        }
    }
}
