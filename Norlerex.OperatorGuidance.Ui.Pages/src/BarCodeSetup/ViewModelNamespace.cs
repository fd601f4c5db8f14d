// The view model namespace of the WPF base library under its older name, which the barcode page imports.
namespace Norlerex.Wpf.Standard.ViewModel
{
}
