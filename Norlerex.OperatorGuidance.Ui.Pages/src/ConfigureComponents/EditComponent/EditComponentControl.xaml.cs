/*
 * Code-behind for the component editor user control, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Norlerex.OperatorGuidance.Ui.Pages.ConfigureComponents.EditComponent
{
    /// <summary>
    /// Interaction logic for EditComponentControl.xaml
    /// </summary>
    public partial class EditComponentControl : UserControl
    {
        public EditComponentControl()
        {
            InitializeComponent();
        }
    }
}
