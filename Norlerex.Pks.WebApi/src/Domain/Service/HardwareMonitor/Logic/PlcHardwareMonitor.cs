/*
 * Builds the hardware monitor view for external-controller mode as two sections: one of PLC input
 * signals and one of PLC output signals. Each entry pairs a label translated through
 * ITranslationService with a value read from IExternalPlcInput or IExternalPlcOutput at the time
 * of the call. Only output entries record a signal identifier. ToggleOutput forwards an identifier
 * to IExternalPlcOutput unchanged.
 */
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Service.HardwareMonitor.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.LowLevel;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.Out;

namespace Norlerex.Pks.WebApi.Domain.Service.HardwareMonitor.Logic
{
    public class PlcHardwareMonitor
    {
        private readonly ITranslationService TranslationService;
        private readonly IExternalPlcInput Input;
        private readonly IExternalPlcOutput Output;

        public PlcHardwareMonitor(ITranslationService translationService, IExternalPlcInput input, IExternalPlcOutput output)
        {
            TranslationService = translationService;
            Input = input;
            Output = output;
        }

        /// <summary>
        /// The result always holds exactly two sections, inputs first and outputs second, read
        /// again from the hardware on every call.
        /// </summary>
        public virtual List<HardwareMonitorSection> GetAllItems()
        {
            var collection = new List<HardwareMonitorSection>();

            collection.Add(GetAstItems());
            collection.Add(GetPartLockingItems());
            
            return collection;
        }

        /// <summary>
        /// There is no validation here; whatever id arrives is handed to the PLC output service.
        /// </summary>
        public virtual void ToggleOutput(int id)
        {
            Output.ToggleOutput(id);
        }
        
        /// <summary>
        /// Builds the section headed by the PlcInput translation: three status readings first, then
        /// the seven program-select signals.
        /// </summary>
        private HardwareMonitorSection GetAstItems()
        {
            var section = new HardwareMonitorSection();

            section.SectionName = TranslationService.Translate("PlcInput");
            
            // These first three values come from dedicated query methods rather than GetValue, so
            // how they are read is decided inside IExternalPlcInput.
            section.AddInputPin(TranslationService.Translate("PlcIOStatusPin"), Input.WasIo());
            // Reuses the AstReady translation key as its label.
            section.AddInputPin(TranslationService.Translate("AstReady"), Input.IsReady());
            section.AddInputPin(TranslationService.Translate("PlcProgramSet"), Input.IsSelectedProgramSet());
            // Program0 to Program6 reuse the translation keys of the AST view's program outputs,
            // but here they are read-only inputs taken from ExternalPlcInSignals.
            section.AddInputPin(TranslationService.Translate("Program0"), Input.GetValue(ExternalPlcInSignals.Programm0));
            section.AddInputPin(TranslationService.Translate("Program1"), Input.GetValue(ExternalPlcInSignals.Programm1));
            section.AddInputPin(TranslationService.Translate("Program2"), Input.GetValue(ExternalPlcInSignals.Programm2));
            section.AddInputPin(TranslationService.Translate("Program3"), Input.GetValue(ExternalPlcInSignals.Programm3));
            section.AddInputPin(TranslationService.Translate("Program4"), Input.GetValue(ExternalPlcInSignals.Programm4));
            section.AddInputPin(TranslationService.Translate("Program5"), Input.GetValue(ExternalPlcInSignals.Programm5));
            section.AddInputPin(TranslationService.Translate("Program6"), Input.GetValue(ExternalPlcInSignals.Programm6));
            
            return section;
        }

        /// <summary>
        /// Builds the section headed by the PlcOutput translation, holding eleven output signals.
        /// </summary>
        private HardwareMonitorSection GetPartLockingItems()
        {
            var section = new HardwareMonitorSection();

            section.SectionName = TranslationService.Translate("PlcOutput");
            
            // Each entry passes the same ExternalPlcOutSignals member both to GetValue and as its
            // pin, so the reported value and the recorded identifier always refer to one signal.
            section.AddOutputPin(TranslationService.Translate("IsSystemOk"), Output.GetValue(ExternalPlcOutSignals.IsSystemOk), pin: ExternalPlcOutSignals.IsSystemOk);
            section.AddOutputPin(TranslationService.Translate("IsProgrammOk"), Output.GetValue(ExternalPlcOutSignals.IsProgrammOk), pin: ExternalPlcOutSignals.IsProgrammOk);
            section.AddOutputPin(TranslationService.Translate("IsPartDone"), Output.GetValue(ExternalPlcOutSignals.IsPartDone), pin: ExternalPlcOutSignals.IsPartDone);
            section.AddOutputPin(TranslationService.Translate("IsValidPositionDetected"), Output.GetValue(ExternalPlcOutSignals.IsValidPositionDetected), pin: ExternalPlcOutSignals.IsValidPositionDetected);
            // IsOverStepWithNumber0 to IsOverStepWithNumber6 follow the four status signals in
            // ascending order.
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber0"), Output.GetValue(ExternalPlcOutSignals.IsOverStepWithNumber0), pin: ExternalPlcOutSignals.IsOverStepWithNumber0);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber1"), Output.GetValue(ExternalPlcOutSignals.IsOverStepWithNumber1), pin: ExternalPlcOutSignals.IsOverStepWithNumber1);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber2"), Output.GetValue(ExternalPlcOutSignals.IsOverStepWithNumber2), pin: ExternalPlcOutSignals.IsOverStepWithNumber2);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber3"), Output.GetValue(ExternalPlcOutSignals.IsOverStepWithNumber3), pin: ExternalPlcOutSignals.IsOverStepWithNumber3);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber4"), Output.GetValue(ExternalPlcOutSignals.IsOverStepWithNumber4), pin: ExternalPlcOutSignals.IsOverStepWithNumber4);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber5"), Output.GetValue(ExternalPlcOutSignals.IsOverStepWithNumber5), pin: ExternalPlcOutSignals.IsOverStepWithNumber5);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber6"), Output.GetValue(ExternalPlcOutSignals.IsOverStepWithNumber6), pin: ExternalPlcOutSignals.IsOverStepWithNumber6);
            
            return section;
        }
    }
}
