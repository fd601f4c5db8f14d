[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Norlerex.Schraubkurve.Tests")]
