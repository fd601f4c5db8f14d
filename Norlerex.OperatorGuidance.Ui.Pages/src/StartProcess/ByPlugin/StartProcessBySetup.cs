/*
 * Resolves a serial number to a buildable component by matching it against the configured barcode
 * patterns, tried in ascending Priority order. Each pattern is a list of digit settings indexed by
 * character position. Positions marked unused are wildcards, and each used position must equal the
 * serial character, ignoring case. The first matching pattern with a non-empty component id wins.
 * Otherwise a translated error naming the serial number comes back with a null id.
 */
using System;
using System.Linq;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.OperatorGuidance.Services.Data;

namespace Norlerex.OperatorGuidance.Ui.Pages.StartProcess.ByPlugin
{
    public class StartProcessBySetup
    {
        private readonly ITranslationService TranslationService;
        private readonly DataSets DataSets;

        public StartProcessBySetup(ITranslationService translationService, DataSets dataSets)
        {
            DataSets = dataSets;
            TranslationService = translationService;
        }

        public ComponentIdAndErrorMessage BySetup(string componentSerialNumber)
        {
            string errorMessage = string.Empty;
            Guid? componentId = null;

            var ordered = DataSets.AllBarcodes.OrderBy(c => c.Priority);
            int lengthOfBarcode = componentSerialNumber.Length;

            foreach (var barCodeConfiguration in ordered)
            {
                bool isMatch = true;

                // A pattern without digits is skipped rather than treated as matching everything.
                if (barCodeConfiguration.Digits.Count == 0)
                    continue;

                for (int index = 0; index < barCodeConfiguration.Digits.Count; index++)
                {
                    var barCodeDigitConfiguration = barCodeConfiguration.Digits[index];

                    if (barCodeDigitConfiguration.IsUsed == false)
                        continue;

                    // Unused positions are skipped before this check, so a serial only needs to
                    // reach the last used position, and characters beyond the pattern are ignored.
                    // Example: used 'A' at 0 and '7' at 2 match "ab7XYZ" but not "ab".
                    if (IsCharacterPositionLargerThenBarCode(index, lengthOfBarcode))
                    {
                        isMatch = false;
                        break;
                    }

                    var barcodeCharacter = componentSerialNumber[index];
                    var digitConfigurationCharacter = barCodeDigitConfiguration.Character;
                    if (char.ToUpperInvariant(barcodeCharacter) != char.ToUpperInvariant(digitConfigurationCharacter))
                    {
                        isMatch = false;
                        break;
                    }
                }

                // A matching pattern whose component id is the empty Guid does not count, so the
                // search goes on to the next pattern.
                if (isMatch && barCodeConfiguration.BuildableComponentId != new Guid())
                {
                    componentId = barCodeConfiguration.BuildableComponentId;
                    return new ComponentIdAndErrorMessage { ComponentId = componentId, ErrorMessage = errorMessage };
                }
            }
            errorMessage = TranslationService.Translate("BarcodeNoMatch", componentSerialNumber);
            return new ComponentIdAndErrorMessage { ComponentId = componentId, ErrorMessage = errorMessage };
        }

        private static bool IsCharacterPositionLargerThenBarCode(int index, int barCodeLength)
        {
            return index >= barCodeLength;
        }
    }
}
