/*
 * Decides whether a SingleProcessResult gets AST data and which device link supplies it, then
 * leaves polling and parsing to Ast11Link, Ast12Link or ComCenterEd. EnrichMe reads the current
 * step from the shared ProcessModel, so it must be called while IndexOfCurrentStep still points at
 * the step being documented. CacheResults runs the same path on a fresh result object.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Microsoft.Extensions.Hosting;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.AstLinks
{
    public class AstLink
    {
        readonly Ast11Link Ast11Link;
        readonly Ast12Link Ast12Link;
        readonly ComCenterEd ComCenterEd;
        readonly IAstSettingServiceDb AstSettingService;
        readonly IActivatableModulesDb ActivatableModulesDb;
        readonly ProcessModel ProcessModel;

        public AstLink(
            Ast11Link ast11Link, 
            Ast12Link ast12Link, 
            ComCenterEd comCenterEd,
            IAstSettingServiceDb astSettingService,
            IActivatableModulesDb activatableModulesDb,
            ProcessModel processModel
            )
        {
            this.Ast11Link = ast11Link;
            this.Ast12Link = ast12Link;
            this.ComCenterEd = comCenterEd;
            AstSettingService = astSettingService;
            ActivatableModulesDb = activatableModulesDb;
            ProcessModel = processModel;
        }

        /// <summary>
        /// Returns without changing the result unless the licence check passes, the current step is
        /// a FastenPosition and the AST settings are enabled. Settings are read again from storage
        /// on every call. Any other device type raises NotSupportedException, which is not caught
        /// here.
        /// </summary>
        public virtual async Task EnrichMe(SingleProcessResult singleProcessResult)
        {
            if (ActivatableModulesDb.HasMessageStepLicence() == false) return;
            if (ProcessModel.Sequence.SequenceSteps[ProcessModel.IndexOfCurrentStep].StepType != Services.Hardware.Sequences.Model.Enums.StepType.FastenPosition) return;
            var astSettings = AstSettingService.Get();
            if (astSettings.IsEnabled == false) return;
            if (astSettings.DeviceType == DeviceType.Ast11)
            {
                await Ast11Link.EnrichMe(singleProcessResult, astSettings);
            }
            else if(astSettings.DeviceType == DeviceType.Ast12)
            {
                await Ast12Link.EnrichMe(singleProcessResult, astSettings);
            }
            else if(astSettings.DeviceType == DeviceType.ComCenterEd)
            {
                await ComCenterEd.EnrichMe(singleProcessResult, astSettings);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The returned result carries no AstResult when a gate in EnrichMe returns early or the
        /// Ast11/Ast12 polling ends without one.
        /// </summary>
        public async Task<SingleProcessResult> CacheResults()
        {
            var singleProcessResult = new SingleProcessResult();
            await EnrichMe(singleProcessResult);
            return singleProcessResult;
        }
    }
}
