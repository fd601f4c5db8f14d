using System.Reflection;

[assembly: AssemblyTitle("Norlerex.DCON.Server")]
[assembly: AssemblyProduct("NORLEREX Connect")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Norlerex.DCON.Server.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Norlerex.ADS.PFCI.Tests")]
