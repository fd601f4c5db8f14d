/*
 * Pairs a display string with a day count for the postpone choices. ToString returns the display
 * text, so a list without an item template still shows the label.
 */
using Norlerex.DrariNo.Integration.Infrastructure.Configuration;
using Norlerex.Wpf.Standard.Base.ViewModel;

namespace Norlerex.DrariNo.Integration.Views.UpdateNotification
{
    public class SelectedDayViewModel : ViewModelBase
    {
        public SelectedDayViewModel(string display, int value)
        {
            Display = display;
            Value = value;
        }

        public string Display { get; }

        public int Value { get; }

        public override string ToString()
        {
            return Display;
        }
    }
}
