/*
 * Code-behind for a command bar user control; its constructor only loads the XAML layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Norlerex.OperatorGuidance.Ui.Pages.MainWindow
{
    /// <summary>
    /// Interaktionslogik für CommandBar.xaml
    /// </summary>
    public partial class CommandBar : UserControl
    {
        public CommandBar()
        {
            InitializeComponent();
        }
    }
}
