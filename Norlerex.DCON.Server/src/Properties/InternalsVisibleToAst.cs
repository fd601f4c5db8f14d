// ASTUPLD builds its devices with the server's ASTFactory and PluginLoader; the AST plug-in tests start the server the same way.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ASTUPLD")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Norlerex.ADSHttp.Tests")]
