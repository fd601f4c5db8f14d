/*
 * Runs the first matching plugin in the plugin folder and returns everything it wrote to standard
 * output. Matching follows the same prefix and exe-or-bat rule as PluginExecution, and sorting
 * decides which file comes first. Unlike PluginExecution, it waits for the process and does not
 * catch start failures, so they reach the caller.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Norlerex.OperatorGuidance.Services.Logic.Plugin
{
  public class PluginExecutionWithOutput : PluginExecutionBase
  {
    public string Execute(string filePrefix, string parameter)
    {
      if (!Directory.Exists(PluginFolder))
      {
        return string.Empty;
      }

      var filesToExecute = GetFilesToExecute(filePrefix);
      // Only the first file in sorted order runs; an empty string means either no folder or no
      // match.
      var firstFileToExecute = filesToExecute.FirstOrDefault();

      if (firstFileToExecute == null)
      {
        return string.Empty;
      }

      // The parameter is quoted with inner quotes removed, as PluginExecution does, so it reaches
      // the plugin as a single argument.
      var process = new Process
      {
        StartInfo = new ProcessStartInfo
        {
          FileName = firstFileToExecute,
          Arguments = string.IsNullOrEmpty(parameter) ? parameter : QuoteArgument(parameter),
          UseShellExecute = false,
          RedirectStandardOutput = true,
          CreateNoWindow = true,
        },
      };

      // UseShellExecute must be false for output to be redirected; a null or empty parameter is
      // passed through unquoted, so the plugin gets no argument.
      process.Start();

      var stringBuilder = new StringBuilder();
      while (!process.StandardOutput.EndOfStream)
      {
        var result = process.StandardOutput.ReadLine();
        stringBuilder.AppendLine(result);
      }

      // Output is read to its end before waiting, so a plugin that fills the pipe buffer cannot
      // block its own exit.
      process.WaitForExit();

      return stringBuilder.ToString();
    }

    private static List<string> GetFilesToExecute(string filePrefix)
    {
      var files = Directory.GetFiles(PluginFolder);
      var matchingFiles = new List<string>();

      foreach (var file in files)
      {
        var fileInfo = new FileInfo(file);

        if (fileInfo.Name.StartsWith(filePrefix, System.StringComparison.InvariantCultureIgnoreCase))
        {
          if (fileInfo.Name.EndsWith("exe", System.StringComparison.InvariantCultureIgnoreCase) || fileInfo.Name.EndsWith("bat", System.StringComparison.InvariantCultureIgnoreCase))
          {
            var pluginFilePath = Path.Combine(PluginPath, file);
            matchingFiles.Add(pluginFilePath);
          }
        }
      }

      return matchingFiles.OrderBy(c => c).ToList();
    }
  }
}
