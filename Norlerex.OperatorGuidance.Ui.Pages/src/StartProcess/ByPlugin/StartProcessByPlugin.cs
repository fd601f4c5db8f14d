/*
 * Resolves a scanned serial number to a buildable component by asking the plugin caller for a
 * product code and looking that code up in the loaded component list. The result holds either a
 * component id with an empty error message, or a null id with a translated error message.
 */
using System;
using System.Linq;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Services.Logic.Plugin;

namespace Norlerex.OperatorGuidance.Ui.Pages.StartProcess.ByPlugin
{
    public class StartProcessByPlugin
    {
        private readonly IPluginCaller Caller;
        private readonly ITranslationService TranslationService;
        private readonly DataSets DataSets;

        public StartProcessByPlugin(IPluginCaller caller, ITranslationService translationService, DataSets dataSets)
        {
            DataSets = dataSets;
            TranslationService = translationService;
            Caller = caller;
        }

        public ComponentIdAndErrorMessage ByPlugin(string componentSerialNumber)
        {
            string errorMessage = string.Empty;
            Guid? buildableComponentsId = null;

            // A null or empty answer means the plugin supplied no code, so the lookup stops here.
            string productCode = Caller.GetProductCodeToSerialNumberIfPossible(componentSerialNumber);
            if (string.IsNullOrEmpty(productCode))
            {
                errorMessage = TranslationService.Translate("NoProductCodeByPluginProvided");
                return new ComponentIdAndErrorMessage { ComponentId = buildableComponentsId, ErrorMessage = errorMessage };
            }
            //Cleanup CR LF
            productCode = productCode.Trim().Trim(Environment.NewLine.ToCharArray());
            
            // Takes the first component whose ComponentCode matches by IsTheSameIgnoreCase, after
            // surrounding whitespace and newline characters were trimmed from the plugin answer.
            var foundComponent = DataSets.AllComponents.FirstOrDefault(c => c.ComponentCode.IsTheSameIgnoreCase(productCode));
            if (foundComponent == null)
            {
                // The cleaned product code is passed to the translation so the message can name
                // it.
                errorMessage = TranslationService.Translate("NoProductFound", productCode);
                return new ComponentIdAndErrorMessage { ComponentId = buildableComponentsId, ErrorMessage = errorMessage };
            }

            buildableComponentsId = foundComponent.BuildableComponentsId;

            return new ComponentIdAndErrorMessage { ComponentId = buildableComponentsId, ErrorMessage = errorMessage };
        }
    }
}
