/*
 * WPF user control whose constructor builds its content from the matching XAML markup.
 */
using System.Windows.Controls;

namespace Norlerex.OperatorGuidance.Ui.Pages.BarCodeSetup.Digits;

/// <summary>
/// Interaktionslogik für BarCodeSetupDigits.xaml
/// </summary>
public partial class BarCodeSetupDigits : UserControl
{
    public BarCodeSetupDigits()
    {
        // Named child elements from the markup can be used only after this call.
        InitializeComponent();
    }
}
