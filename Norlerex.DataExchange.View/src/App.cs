using System;
using System.Windows;
using Norlerex.DataExchange.View.Console;
using Norlerex.DataExchange.View.Infrastructure.CompositionRoot;

namespace Norlerex.DataExchange.View
{
    /// <summary>
    /// Start of DataExchange in console mode: input=&lt;file or folder&gt; output=csv outputdir=&lt;folder&gt;.
    /// Exits with the ExitCodes of the conversion.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            using (var resolver = new DependencyResolver())
            using (var consoleApp = resolver.Resolve<ConsoleApp>())
            {
                var exitCode = consoleApp.ConvertWithParams(args);
                System.Console.WriteLine(exitCode);
                return (int)exitCode;
            }
        }
    }

    /// <summary>
    /// The WPF application object the composition root accepts. The DataExchange window and its
    /// XAML are not part of this repository.
    /// </summary>
    public class App : Application
    {
    }
}
