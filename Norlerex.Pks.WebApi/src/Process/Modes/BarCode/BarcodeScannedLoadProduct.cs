/*
 * Chooses the sequence for a scanned barcode. Entries are tried in priority order. The first entry
 * whose every recipe character matches the barcode at the recipe's position, ignoring case, sets
 * the active sequence and returns true. If no entry matches, a translated error status naming the
 * barcode is sent and false is returned.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.Barcode.Model;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Domain.Settings.Barcode.Storage;

namespace Norlerex.Pks.WebApi.Process.Modes.BarCode
{
    public class BarcodeScannedLoadProduct
    {
        private readonly ProcessModel ProcessModel;
        private readonly IBarcodeDbService BarcodeDbService;
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly ITranslationService TranslationService;
        
        public BarcodeScannedLoadProduct(ProcessModel processModel, IBarcodeDbService barcodeDbService, ISystemStateEventHub systemStateEventHub,
            ITranslationService translationService)
        {
            ProcessModel = processModel;
            BarcodeDbService = barcodeDbService;
            SystemStateEventHub = systemStateEventHub;
            TranslationService = translationService;
        }

        public virtual bool LoadCorrespondingSequence(string barCode)
        {
            var allBarcodeEntries = BarcodeDbService.GetByAllOrderByPriority();
            int barCodeLength = barCode.Length;
            
            foreach (var barcodeEntry in allBarcodeEntries)
            {
                // An entry without recipes keeps matchFound true, so it matches any barcode.
                bool matchFound = true;
                foreach (var currentBarcodeRecipe in barcodeEntry.Recipes)
                {
                    // A recipe position at or past the end rejects the entry. Example: "AB12" has
                    // length 4, so position 4 rejects.
                    if (IsCharacterPositionLargerThenBarCode(currentBarcodeRecipe, barCodeLength))
                    {
                        matchFound = false;
                        break;
                    }

                    char characterFromBarCode = barCode[currentBarcodeRecipe.CharacterPosition];
                    // Only the first character of ShouldMatchCharacter counts. Example: 'b'
                    // expected at index 1 of "AB12" matches 'B' after upper-casing.
                    char characterFromRecipe = currentBarcodeRecipe.ShouldMatchCharacter[0];
                    if (char.ToUpperInvariant(characterFromBarCode) != char.ToUpperInvariant(characterFromRecipe))
                    {
                        matchFound = false;
                        break;
                    }
                }

                if (matchFound)
                {
                    // Returns at the first match, so lower-priority entries that would also match
                    // are never checked.
                    ProcessModel.SequenceSettingsDb.ActiveSequenceIdentifier = barcodeEntry.ShouldUseSequenceId; 
                    return true;
                }
            }

            string errorMessage = TranslationService.Translate("ScanBarCodeNoSuchBarcodeFound", barCode);
            SystemStateEventHub.NewStatusMessage(ProcessState.ScanBarCode, errorMessage);
            return false;
        }
        
        private static bool IsCharacterPositionLargerThenBarCode(BarcodeEntryRecipe currentBarcodeRecipe, int barCodeLength)
        {
            return currentBarcodeRecipe.CharacterPosition >= barCodeLength;
        }
    }
}
