/*
 * Read-only pair of display text and a ConnectionType, so a drop-down item shows the text and
 * yields the connection type.
 */
using Norlerex.OperatorGuidance.Services.Data.Model;

namespace Norlerex.OperatorGuidance.Ui.Pages.Settings
{
    public class DropDownItemConnectionTypes
    {
        public string TextToDisplay { get; }
        public ConnectionType Network { get; }

        public DropDownItemConnectionTypes(string textToDisplay, ConnectionType network)
        {
            TextToDisplay = textToDisplay;
            Network = network;
        }
    }
}
