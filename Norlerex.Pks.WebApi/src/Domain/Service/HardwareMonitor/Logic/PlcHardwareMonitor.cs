using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Service.HardwareMonitor.Model;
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

        public virtual List<HardwareMonitorSection> GetAllItems()
        {
            var collection = new List<HardwareMonitorSection>();

            collection.Add(GetAstItems());
            collection.Add(GetPartLockingItems());
            
            return collection;
        }

        public virtual void ToggleOutput(int id)
        {
            Output.ToggleOutput(id);
        }
        
        private HardwareMonitorSection GetAstItems()
        {
            var section = new HardwareMonitorSection();

            section.SectionName = TranslationService.Translate("PlcInput");
            
            section.AddInputPin(TranslationService.Translate("PlcIOStatusPin"), Input.WasIo());
            section.AddInputPin(TranslationService.Translate("AstReady"), Input.IsReady());
            section.AddInputPin(TranslationService.Translate("PlcProgramSet"), Input.IsSelectedProgramSet());
            section.AddInputPin(TranslationService.Translate("Program0"), Input.GetValue(67));
            section.AddInputPin(TranslationService.Translate("Program1"), Input.GetValue(69));
            section.AddInputPin(TranslationService.Translate("Program2"), Input.GetValue(68));
            section.AddInputPin(TranslationService.Translate("Program3"), Input.GetValue(45));
            section.AddInputPin(TranslationService.Translate("Program4"), Input.GetValue(44));
            section.AddInputPin(TranslationService.Translate("Program5"), Input.GetValue(23));
            section.AddInputPin(TranslationService.Translate("Program6"), Input.GetValue(26));
            
            return section;
        }

        private HardwareMonitorSection GetPartLockingItems()
        {
            var section = new HardwareMonitorSection();

            section.SectionName = TranslationService.Translate("PlcOutput");
            
            section.AddOutputPin(TranslationService.Translate("IsSystemOk"), Output.GetValue(47), pin: 47);
            section.AddOutputPin(TranslationService.Translate("IsProgrammOk"), Output.GetValue(46), pin:46);
            section.AddOutputPin(TranslationService.Translate("IsPartDone"), Output.GetValue(48), pin:48);
            section.AddOutputPin(TranslationService.Translate("IsValidPositionDetected"), Output.GetValue(27), pin:27);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber0"), Output.GetValue(65), pin:65);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber1"), Output.GetValue(22), pin:22);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber2"), Output.GetValue(61), pin:61);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber3"), Output.GetValue(30), pin:30);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber4"), Output.GetValue(60), pin:60);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber5"), Output.GetValue(31), pin:31);
            section.AddOutputPin(TranslationService.Translate("IsOverStepWithNumber6"), Output.GetValue(50), pin:50);
            
            return section;
        }
    }
}
