/*
 * Read-only pair of display text and an AcknowledgeResultsSettings value, so a drop-down shows the
 * text while its selected item carries the value.
 */
using Norlerex.OperatorGuidance.Services.Data.Model;

namespace Norlerex.OperatorGuidance.Ui.Pages.Settings
{
    public class DropDownItemAcknowledgeResultValueGeneration
    {
        public string TextToDisplay { get; }
        public AcknowledgeResultsSettings Settings { get; }

        public DropDownItemAcknowledgeResultValueGeneration(string textToDisplay, AcknowledgeResultsSettings settings)
        {
            TextToDisplay = textToDisplay;
            Settings = settings;
        }
    }
}
