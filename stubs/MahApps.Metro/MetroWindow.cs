// Stand-in for MahApps.Metro (not served): MetroWindow is a plain WPF Window, reachable from xaml under the
// library's namespace http://metro.mahapps.com/winfx/xaml/controls.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
