/*
 * Runs external plugin programs in response to process events. IO and NIO results become
 * "NewResult" calls, and process start and stop become "Start" and "Finished" calls. Each call
 * passes the serial number, any event data, and the configured start arguments to PluginExecution,
 * which launches matching plugins without waiting for them. Product lookup instead uses
 * PluginExecutionWithOutput, which runs the first "SelectProduct" plugin and returns its output.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.OperatorGuidance.Services.Logic.Events;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.OperatorGuidance.Services.Logic.Plugin
{
  /// <summary>
  /// Turns process events into plugin calls; extra start arguments are appended after the event
  /// values.
  /// </summary>
  public class PluginCaller : IPluginCaller,
    IEventConsumer<IoCommand>,
    IEventConsumer<NioCommand>,
    IEventConsumer<StartProcessCommand>,
    IEventConsumer<StopProcessCommand>
  {
    /// <summary>
    /// Used for every event; starts each plugin whose name matches the prefix.
    /// </summary>
    private readonly PluginExecution PluginExecution;

    /// <summary>
    /// Used only for product lookup, where the plugin's output is needed.
    /// </summary>
    private readonly PluginExecutionWithOutput PluginExecutionWithOutput;

    private readonly EnvironmentConfiguration EnvironmentConfiguration;

    public PluginCaller(PluginExecution pluginExecution, PluginExecutionWithOutput pluginExecutionWithOutput, EnvironmentConfiguration environmentConfiguration)
    {
      EnvironmentConfiguration = environmentConfiguration;
      PluginExecution = pluginExecution;
      PluginExecutionWithOutput = pluginExecutionWithOutput;
    }

    public void HandleEvent(NioCommand eventMessage)
    {
      // IO and NIO share one call; only WasIo tells them apart.
      HandleBaseEvent(eventMessage);
    }

    public void HandleEvent(IoCommand eventMessage)
    {
      HandleBaseEvent(eventMessage);
    }

    /// <summary>
    /// Argument order for NewResult is serial number, status as "True"/"False", angle, torque, then
    /// start arguments.
    /// </summary>
    public void HandleBaseEvent(CommandBase eventMessage)
    {
      // Example: serial "A1", an IO result, angle "90", torque "5" and start argument "x" give the
      // plugins "A1" "True" "90" "5" "x".
      var parameters = new List<string> { eventMessage.SerialNumber, eventMessage.WasIo.ToString(CultureInfo.InvariantCulture), eventMessage.Angle, eventMessage.Torque, };

      // With null start arguments, only the event values are passed.
      if (EnvironmentConfiguration.StartArguments != null)
      {
        parameters.AddRange(EnvironmentConfiguration.StartArguments);
      }

      PluginExecution.Execute("NewResult", parameters.ToArray());
    }

    public void HandleEvent(StartProcessCommand eventMessage)
    {
      var parameters = new List<string> { eventMessage.SerialNumber };

      if (EnvironmentConfiguration.StartArguments != null)
      {
        parameters.AddRange(EnvironmentConfiguration.StartArguments);
      }

      PluginExecution.Execute("Start", parameters.ToArray());
    }

    public void HandleEvent(StopProcessCommand eventMessage)
    {
      var parameters = new List<string> { eventMessage.SerialNumber };

      if (EnvironmentConfiguration.StartArguments != null)
      {
        parameters.AddRange(EnvironmentConfiguration.StartArguments);
      }

      PluginExecution.Execute("Finished", parameters.ToArray());
    }

    /// <summary>
    /// Returns the output text of the first SelectProduct plugin, or an empty string if there is
    /// none.
    /// </summary>
    public string GetProductCodeToSerialNumberIfPossible(string serialNumber)
    {
      // The output keeps a line break after each line read, so callers may need to trim it.
      return PluginExecutionWithOutput.Execute("SelectProduct", serialNumber);
    }
  }
}
