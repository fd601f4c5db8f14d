/*
 * Starts every file in the plugin folder whose name begins with a given prefix and ends in exe or
 * bat, and passes the same quoted arguments to each. Execute returns at once if the folder is
 * missing. Files are started in sorted order without waiting for them, and start failures are
 * swallowed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Norlerex.OperatorGuidance.Services.Logic.Plugin
{
  public class PluginExecution : PluginExecutionBase
  {
    public void Execute(string filePrefix, params string[] parameters)
    {
      if (!Directory.Exists(PluginFolder))
      {
        return;
      }

      List<string> filesToExecute = GetFilesToExecute(filePrefix);

      foreach (var currentMatch in filesToExecute)
      {
        SafeExcecute(currentMatch, parameters);
      }
    }

    private static List<string> GetFilesToExecute(string filePrefix)
    {
      var files = Directory.GetFiles(PluginFolder);
      var matchingFiles = new List<string>();

      foreach (var file in files)
      {
        var fileInfo = new FileInfo(file);

        if (fileInfo.Name.StartsWith(filePrefix, StringComparison.InvariantCultureIgnoreCase))
        {
          if (fileInfo.Name.EndsWith("exe", StringComparison.InvariantCultureIgnoreCase) || fileInfo.Name.EndsWith("bat", StringComparison.InvariantCultureIgnoreCase))
          {
            // Entries from GetFiles are already full paths, since PluginFolder is absolute, so
            // Path.Combine returns file unchanged.
            var pluginFilePath = Path.Combine(PluginPath, file);
            matchingFiles.Add(pluginFilePath);
          }
        }
      }

      // Sorting by path fixes the start order, for example Start_01.bat before Start_02.exe.
      return matchingFiles.OrderBy(c => c).ToList();
    }

    private static void SafeExcecute(string currentMatch, string[] parameters)
    {
      try
      {
        // Each parameter is quoted on its own, so a value cannot split into extra arguments.
        var argument = string.Join(" ", parameters.Select(QuoteArgument));

        // With shell execution the process is only launched, not awaited, so later plugins may
        // start while earlier ones still run.
        var proc = new Process { StartInfo = new ProcessStartInfo(currentMatch, argument) { UseShellExecute = true } };
        proc.Start();
      }
      catch
      {
        //ignore cause shall be independent of the executed plugins
      }
    }
  }
}
