/*
 * Builds the hardware monitor view for sequence-controller mode as three labelled sections: AST
 * status, part locking and toolbox. GetAllItems reads every signal from the injected hardware
 * services at the moment of the call and pairs it with a label translated through
 * ITranslationService. Input entries carry only a label and a value, while output entries also
 * record their pin identifier. ToggleOutput passes an identifier straight to IAstControl.
 * Sections, and the pins within each section, appear in the order they are added.
 */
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
        /// <summary>
        /// Each call queries every pin again, so the result is a snapshot of the current state
        /// rather than a cached view.
        /// </summary>
        public virtual List<HardwareMonitorSection> GetAllItems()
        {
            var collection = new List<HardwareMonitorSection>();

            collection.Add(GetAstItems());
            collection.Add(GetPartLockingItems());
            collection.Add(ToolBoxItems());
            
            return collection;
        }

        /// <summary>
        /// The id is passed on unchecked; this class does no range or pin-type validation.
        /// </summary>
        public virtual void ToggleOutput(int id)
        {
            AstControl.ToggleOutputValue(id);
        }

        private HardwareMonitorSection GetAstItems()
        {
            var section = new HardwareMonitorSection();

            // Translation keys serve as labels; the translated text, not the key, is what the
            // section carries.
            section.SectionName = TranslationService.Translate("ASTStatusSection");
            
            section.AddInputPin(TranslationService.Translate("AstReady"), AstControl.IsReady());
            section.AddInputPin(TranslationService.Translate("AstSystemStatus"), AstControl.GetSystemState());
            // The Io and Nio input states are reported exactly as GetPinValueInverted returns
            // them, with no further negation.
            section.AddInputPin(TranslationService.Translate("IoStatus"), AstControl.GetPinValueInverted(AstPins.Io));
            section.AddInputPin(TranslationService.Translate("NioStatus"), AstControl.GetPinValueInverted(AstPins.Nio));
            
            // Unlike the inputs above, outputs negate GetPinValueInverted: if it returns false for
            // Start, the Start output is reported as true. The same negation applies to
            // StartFreigabe and Program0 to Program6.
            section.AddOutputPin(TranslationService.Translate("AstStart"), !AstControl.GetPinValueInverted(AstPins.Start), pin: AstPins.Start);
            section.AddOutputPin(TranslationService.Translate("AstStartFreigabe"), !AstControl.GetPinValueInverted(AstPins.StartFreigabe), pin: AstPins.StartFreigabe);
            section.AddOutputPin(TranslationService.Translate("Program0"), !AstControl.GetPinValueInverted(AstPins.Program0), pin: AstPins.Program0);
            section.AddOutputPin(TranslationService.Translate("Program1"), !AstControl.GetPinValueInverted(AstPins.Program1), pin: AstPins.Program1);
            section.AddOutputPin(TranslationService.Translate("Program2"), !AstControl.GetPinValueInverted(AstPins.Program2), pin: AstPins.Program2);
            section.AddOutputPin(TranslationService.Translate("Program3"), !AstControl.GetPinValueInverted(AstPins.Program3), pin: AstPins.Program3);
            section.AddOutputPin(TranslationService.Translate("Program4"), !AstControl.GetPinValueInverted(AstPins.Program4), pin: AstPins.Program4);
            section.AddOutputPin(TranslationService.Translate("Program5"), !AstControl.GetPinValueInverted(AstPins.Program5), pin: AstPins.Program5);
            section.AddOutputPin(TranslationService.Translate("Program6"), !AstControl.GetPinValueInverted(AstPins.Program6), pin: AstPins.Program6);
            
            return section;
        }

        private HardwareMonitorSection GetPartLockingItems()
        {
            var section = new HardwareMonitorSection();

            section.SectionName = TranslationService.Translate("PartLockingSection");

            // The unlock request is listed as an input, while the part lock state from
            // PartLockService is listed as an output tied to PartLockPins.LockPart.
            section.AddInputPin(TranslationService.Translate("IsUnlockRequested"), PartUnlock.IsUnlockRequested());
            
            section.AddOutputPin(TranslationService.Translate("IsPartLockedByPks"), PartLockService.CurrentValue(), pin: PartLockPins.LockPart);
            // Added after the lock output, so the part-present sensor is the last entry in this
            // section.
            section.AddInputPin(TranslationService.Translate("PartPresentSensor"), PartPresentSensor.IsPartPresent());
            return section;
        }
        
        private HardwareMonitorSection ToolBoxItems()
        {
            var section = new HardwareMonitorSection();

            section.SectionName = TranslationService.Translate("ToolboxSection");
                
            // The toolbox inputs use GetPinWithInvertedLogic while the outputs below use GetPin,
            // so only the inputs go through the inverted reading.
            section.AddInputPin(TranslationService.Translate("ToolboxSectionPin0"), ToolboxService.GetPinWithInvertedLogic(ToolboxPins.Pin0));
            section.AddInputPin(TranslationService.Translate("ToolboxSectionPin1"), ToolboxService.GetPinWithInvertedLogic(ToolboxPins.Pin1));
            section.AddInputPin(TranslationService.Translate("ToolboxSectionPin2"), ToolboxService.GetPinWithInvertedLogic(ToolboxPins.Pin2));
            
            // Each output records its ToolboxPins identifier alongside the raw pin value.
            section.AddOutputPin(TranslationService.Translate("ToolboxSectionPinStartIO"), ToolboxService.GetPin(ToolboxPins.IO), pin: ToolboxPins.IO);
            section.AddOutputPin(TranslationService.Translate("ToolboxSectionPinStartNIO"), ToolboxService.GetPin(ToolboxPins.NIO), pin: ToolboxPins.NIO);
            section.AddOutputPin(TranslationService.Translate("ToolboxSectionPinStartReady"), ToolboxService.GetPin(ToolboxPins.Ready), pin: ToolboxPins.Ready);
            
            return section;
        }
    }
}
