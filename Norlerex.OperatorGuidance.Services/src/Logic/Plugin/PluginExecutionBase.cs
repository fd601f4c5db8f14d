using System.IO;

namespace Norlerex.OperatorGuidance.Services.Logic.Plugin
{
  /// <summary>
  /// Plugins live in a "Plugins" folder next to this assembly's file.
  /// </summary>
  public class PluginExecutionBase
  {
    protected const string PluginPath = "Plugins";

    public static string PluginFolder
    {
      get
      {
        // DirectoryInfo of the assembly file path makes Parent the folder holding the assembly.
        var location = typeof(PluginExecutionBase).Assembly.Location;
        var assemblyLocationInfo = new DirectoryInfo(location);

        return Path.Combine(assemblyLocationInfo.Parent.FullName, PluginPath);
      }
    }

    /// <summary>
    /// Quotes one argument with inner quotes removed, and null sent as "", so a value cannot
    /// split into extra arguments.
    /// </summary>
    protected static string QuoteArgument(string value)
    {
      return "\"" + (value ?? string.Empty).Replace("\"", string.Empty) + "\"";
    }
  }
}
