/*
 * Immutable event carrying the tool number read when a tool was picked up from the toolbox.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Toolbox.Events
{
    public class ToolBoxToolPickedUp
    {
        public int SelectedToolNumber { get; }

        public ToolBoxToolPickedUp(in int selectedToolNumber)
        {
            SelectedToolNumber = selectedToolNumber;
        }
    }
}
