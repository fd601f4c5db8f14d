// Stand-in for WPF's PresentationFramework (not available under Mono): the window class that the
// licence windows of Norlerex.DCON.Common derive from, so that their assembly's types load under Mono.
namespace System.Windows
{
    public class Window
    {
    }
}
