/*
 * Tests whether a measured world position matches one fasten step's stored position. The
 * comparison uses the step's template and the diagnostic settings. InPositionDetection and
 * PositionDetectionRandomPosition both use it for single-step checks.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage.Services;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState.Detection
{
    public class PositionDetectionFixedOrder
    {
        private readonly ProcessModel ProcessModel;
        private readonly IDiagnosticSettingsServiceDb DiagnosticSettingDb;

        public PositionDetectionFixedOrder(ProcessModel processModel, IDiagnosticSettingsServiceDb diagnosticSettingDb)
        {
            ProcessModel = processModel;
            DiagnosticSettingDb = diagnosticSettingDb;
        }

        /// <summary>
        /// Callers in this document pass only fasten steps: InPositionDetection after checking
        /// StepType, and RandomPosition after an is-check on SequenceFastenPosition.
        /// </summary>
        public virtual bool IsInPosition(WorldPosition currentWorldPosition, ISequenceStep currentSequence)
        {
            var fastenPosition = currentSequence as SequenceFastenPosition;
            var diagnosticSettingDb = DiagnosticSettingDb.GetDiagnosticSetting();
            // The overwrite template applies only when it is flagged and present; otherwise the
            // sequence default goes to IsEqual. The diagnostic settings are read anew on each
            // call.
            var defaultTemplate = fastenPosition.ShouldOverWriteDefaultTemplate
                                  && fastenPosition.OverwriteDefaultTemplate != null
                ? fastenPosition.OverwriteDefaultTemplate
                : ProcessModel.Sequence.DefaultTemplate;
            
            if(PositionEqualizerDetection.IsEqual(fastenPosition.WorldPosition,currentWorldPosition,defaultTemplate,diagnosticSettingDb))
                return true;
            else
                return false;
        }
    }
}
