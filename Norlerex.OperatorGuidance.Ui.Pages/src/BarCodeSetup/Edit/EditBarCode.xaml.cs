using System.Windows.Controls;

namespace Norlerex.OperatorGuidance.Ui.Pages.BarCodeSetup.Edit
{
    /// <summary>
    /// Interaction logic for EditBarCode.xaml
    /// </summary>
    public partial class EditBarCode : UserControl
    {
        /// <summary>
        /// XAML needs this parameterless constructor to create the control.
        /// </summary>
        public EditBarCode()
        {
            InitializeComponent();
        }
    }
}
