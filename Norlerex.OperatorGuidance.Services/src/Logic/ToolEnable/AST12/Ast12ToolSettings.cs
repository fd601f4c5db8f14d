/*
 * Turns start enable on or off for a tool controller at a given IP address by reading its
 * screwdriving settings, changing a few fields and saving them back. Each public method retries
 * its attempt with a short pause and throws a plain exception once six attempts have failed. Each
 * attempt first points ConfigurationService at the address and at a port from SshTunnel, then
 * reads, edits and saves through the settings service.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic.AstOperations.AST12;
using Norlerex.OperatorGuidance.Services.Logic.DeviceLink.AST12;

namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable.AST12
{
  public class Ast12ToolSettings
  {
    private readonly IScrewdrivingReleatedSettingsService ScrewdrivingReleatedSettings;

    public Ast12ToolSettings(IScrewdrivingReleatedSettingsService screwdrivingReleatedSettings)
    {
      ScrewdrivingReleatedSettings = screwdrivingReleatedSettings;
    }

    public async Task Enable(string ipAdresse, int programmNumber)
    {
      int countOfRetries = 0;

      while (true)
      {
        // The check comes before each attempt and the count rises only on failure, so attempts run
        // with counts 0 to 5, six in all, before this throw.
        if (countOfRetries > 5)
        {
          throw new System.Exception("No communication to ast with ip " + ipAdresse + " possible.");
        }

        try
        {
          Logger.Append($"Enable tool retry {countOfRetries}");
          await EnableTry(ipAdresse, programmNumber);
          Logger.Append("Enable tool success");
        }
        catch
        {
          countOfRetries++;
          // The pause blocks the thread for 100 ms instead of awaiting, and the failure's own
          // exception is discarded.
          System.Threading.Thread.Sleep(100);
          Logger.Append("Enable tool failed");
          continue;
        }

        break;
      }
    }

    private async Task EnableTry(string ipAdresse, int programmNumber)
    {
      var port = SshTunnel.GetOnePortFor(ipAdresse);
      ConfigurationService.SetIp(ipAdresse, port);

      // Read, edit, save: fields not set here keep the values read from the device.
      var current = await ScrewdrivingReleatedSettings.GetScrewingRelatedSetting();
      current.StartEnable = StartEnable.Active;
      current.StartEnableMode = StartEnableMode.SEInputs;
      current.PrgHandtool1 = programmNumber;
      current.PrgChoice = ProgramChoice.PgChoiceSetup;

      await ScrewdrivingReleatedSettings.SaveScrewingRelatedSetting(current);
    }

    public async Task DisableTool(string ipAdresse)
    {
      int countOfRetries = 0;

      while (true)
      {
        if (countOfRetries > 5)
        {
          throw new System.Exception("No communication to ast with ip address " + ipAdresse + " possible.");
        }

        try
        {
          await DisableTry(ipAdresse);
        }
        catch
        {
          countOfRetries++;
          System.Threading.Thread.Sleep(100);
          continue;
        }

        break;
      }
    }

    private async Task DisableTry(string ipAdresse)
    {
      var port = SshTunnel.GetOnePortFor(ipAdresse);
      ConfigurationService.SetIp(ipAdresse, port);

      // Only the enable fields change; the program number set by Enable stays as read.
      var current = await ScrewdrivingReleatedSettings.GetScrewingRelatedSetting();
      current.StartEnable = StartEnable.Inactive;
      current.StartEnableMode = StartEnableMode.SEInputs;

      await ScrewdrivingReleatedSettings.SaveScrewingRelatedSetting(current);
    }
  }
}
