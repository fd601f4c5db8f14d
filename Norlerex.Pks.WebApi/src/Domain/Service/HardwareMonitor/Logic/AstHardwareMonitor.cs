using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Service.HardwareMonitor.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.LowLevel;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartLocking;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Toolbox;

namespace Norlerex.Pks.WebApi.Domain.Service.HardwareMonitor.Logic
{
    public class AstHardwareMonitor
    {
        private readonly ITranslationService TranslationService;
        private readonly IAstControl AstControl;
        private readonly IPartUnLockRequestedByPinService PartUnlock;
        private readonly IPartLockService PartLockService;
        private readonly IToolboxService ToolboxService;
        private readonly IPartPresentSensorService PartPresentSensor;
        
        public AstHardwareMonitor(ITranslationService translationService, IAstControl astControl, IPartUnLockRequestedByPinService partUnlock, IPartLockService partLockService, IToolboxService toolboxService, IPartPresentSensorService partPresentSensor)
        {
            TranslationService = translationService;
            AstControl = astControl;
            PartUnlock = partUnlock;
            PartLockService = partLockService;
            ToolboxService = toolboxService;
            PartPresentSensor = partPresentSensor;
        }
        public virtual List<HardwareMonitorSection> GetAllItems()
        {
            var collection = new List<HardwareMonitorSection>();

            collection.Add(GetAstItems());
            collection.Add(GetPartLockingItems());
            collection.Add(ToolBoxItems());
            
            return collection;
        }

        public virtual void ToggleOutput(int id)
        {
            AstControl.ToggleOutputValue(id);
        }

        private HardwareMonitorSection GetAstItems()
        {
            var section = new HardwareMonitorSection();

            section.SectionName = TranslationService.Translate("ASTStatusSection");
            
            section.AddInputPin(TranslationService.Translate("AstReady"), AstControl.IsReady());
            section.AddInputPin(TranslationService.Translate("AstSystemStatus"), AstControl.GetSystemState());
            section.AddInputPin(TranslationService.Translate("IoStatus"), AstControl.GetPinValueInverted(67));
            section.AddInputPin(TranslationService.Translate("NioStatus"), AstControl.GetPinValueInverted(69));
            
            section.AddOutputPin(TranslationService.Translate("AstStart"), !AstControl.GetPinValueInverted(47), pin: 47);
            section.AddOutputPin(TranslationService.Translate("AstStartFreigabe"), !AstControl.GetPinValueInverted(46), pin: 46);
            section.AddOutputPin(TranslationService.Translate("Program0"), !AstControl.GetPinValueInverted(27), pin: 27);
            section.AddOutputPin(TranslationService.Translate("Program1"), !AstControl.GetPinValueInverted(65), pin: 65);
            section.AddOutputPin(TranslationService.Translate("Program2"), !AstControl.GetPinValueInverted(22), pin: 22);
            section.AddOutputPin(TranslationService.Translate("Program3"), !AstControl.GetPinValueInverted(61), pin: 61);
            section.AddOutputPin(TranslationService.Translate("Program4"), !AstControl.GetPinValueInverted(30), pin: 30);
            section.AddOutputPin(TranslationService.Translate("Program5"), !AstControl.GetPinValueInverted(60), pin: 60);
            section.AddOutputPin(TranslationService.Translate("Program6"), !AstControl.GetPinValueInverted(31), pin: 31);
            
            return section;
        }

        private HardwareMonitorSection GetPartLockingItems()
        {
            var section = new HardwareMonitorSection();

            section.SectionName = TranslationService.Translate("PartLockingSection");

            section.AddInputPin(TranslationService.Translate("IsUnlockRequested"), PartUnlock.IsUnlockRequested());
            
            section.AddOutputPin(TranslationService.Translate("IsPartLockedByPks"), PartLockService.CurrentValue(), pin: 51);
            section.AddInputPin(TranslationService.Translate("PartPresentSensor"), PartPresentSensor.IsPartPresent());
            return section;
        }
        
        private HardwareMonitorSection ToolBoxItems()
        {
            var section = new HardwareMonitorSection();

            section.SectionName = TranslationService.Translate("ToolboxSection");
                
            section.AddInputPin(TranslationService.Translate("ToolboxSectionPin0"), ToolboxService.GetPinWithInvertedLogic(5));
            section.AddInputPin(TranslationService.Translate("ToolboxSectionPin1"), ToolboxService.GetPinWithInvertedLogic(4));
            section.AddInputPin(TranslationService.Translate("ToolboxSectionPin2"), ToolboxService.GetPinWithInvertedLogic(23));
            
            section.AddOutputPin(TranslationService.Translate("ToolboxSectionPinStartIO"), ToolboxService.GetPin(115), pin: 115);
            section.AddOutputPin(TranslationService.Translate("ToolboxSectionPinStartNIO"), ToolboxService.GetPin(3), pin: 3);
            section.AddOutputPin(TranslationService.Translate("ToolboxSectionPinStartReady"), ToolboxService.GetPin(49), pin: 49);
            
            return section;
        }
    }
}
