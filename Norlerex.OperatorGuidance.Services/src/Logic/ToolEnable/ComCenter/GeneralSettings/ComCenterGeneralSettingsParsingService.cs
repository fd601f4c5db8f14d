/*
 * Builds a settings object from the system settings page HTML. The device name and the pos,
 * netmask and gateway fields 1 to 4 come from input fields, and the language comes from a select.
 * Reset, contmode and connectedip are set here rather than read from the page.
 */
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.Infrastructure;

namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.GeneralSettings
{
  public class ComCenterGeneralSettingsParsingService
  {
    /// <summary>
    /// One object is reused, so each call overwrites and returns the same instance, and an earlier
    /// result changes with the next call.
    /// </summary>
    private readonly ComCenterGeneralSettings Settings = new ComCenterGeneralSettings();

    private readonly HtmlValueParser HtmlValueParser = new HtmlValueParser();

    public ComCenterGeneralSettings SetHttpProgramChoice(string settingsPage, string address)
    {
      Settings.Reset = "0";
      Settings.devname = HtmlValueParser.ExtractInputValue(settingsPage, "devname");
      Settings.pos1 = HtmlValueParser.ExtractInputValue(settingsPage, "pos1");
      Settings.pos2 = HtmlValueParser.ExtractInputValue(settingsPage, "pos2");
      Settings.pos3 = HtmlValueParser.ExtractInputValue(settingsPage, "pos3");
      Settings.pos4 = HtmlValueParser.ExtractInputValue(settingsPage, "pos4");
      Settings.netmask1 = HtmlValueParser.ExtractInputValue(settingsPage, "netmask1");
      Settings.netmask2 = HtmlValueParser.ExtractInputValue(settingsPage, "netmask2");
      Settings.netmask3 = HtmlValueParser.ExtractInputValue(settingsPage, "netmask3");
      Settings.netmask4 = HtmlValueParser.ExtractInputValue(settingsPage, "netmask4");
      Settings.gateway1 = HtmlValueParser.ExtractInputValue(settingsPage, "gateway1");
      Settings.gateway2 = HtmlValueParser.ExtractInputValue(settingsPage, "gateway2");
      Settings.gateway3 = HtmlValueParser.ExtractInputValue(settingsPage, "gateway3");
      Settings.gateway4 = HtmlValueParser.ExtractInputValue(settingsPage, "gateway4");
      Settings.language = HtmlValueParser.ExtractSelectValue(settingsPage, "language");
      Settings.contmode = "2"; //Contmode auf 2 setzen.
      // freestart is taken from the select named directchange, not from a field of its own name.
      Settings.freestart = HtmlValueParser.ExtractSelectValue(settingsPage, "directchange");
      // connectedip is the address passed in, not a value from the page.
      Settings.connectedip = address;

      return Settings;
    }
  }
}
