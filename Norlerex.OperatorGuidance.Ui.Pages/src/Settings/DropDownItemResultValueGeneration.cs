/*
 * Read-only pair of display text and a ProductCodeGenerationBy value, so a drop-down item shows
 * the text and yields that generation mode.
 */
using Norlerex.OperatorGuidance.Services.Data.Model;

namespace Norlerex.OperatorGuidance.Ui.Pages.Settings
{
    public class DropDownItemResultValueGeneration
    {
        public string TextToDisplay { get; }
        public ProductCodeGenerationBy Generation { get; }

        public DropDownItemResultValueGeneration(string textToDisplay, ProductCodeGenerationBy generation)
        {
            TextToDisplay = textToDisplay;
            Generation = generation;
        }
    }
}
