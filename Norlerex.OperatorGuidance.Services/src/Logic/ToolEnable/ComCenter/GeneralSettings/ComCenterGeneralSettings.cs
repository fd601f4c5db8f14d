/*
 * Form values for a device's system settings page. The lower-case property names match the form
 * fields the parsing service reads, and site and mode always return syssettings and 2-.
 */
namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.GeneralSettings
{
  public class ComCenterGeneralSettings
  {
    public string devname { get; set; }

    public string pos1 { get; set; }

    public string pos2 { get; set; }

    public string pos3 { get; set; }

    public string pos4 { get; set; }

    public string netmask1 { get; set; }

    public string netmask2 { get; set; }

    public string netmask3 { get; set; }

    public string netmask4 { get; set; }

    public string gateway1 { get; set; }

    public string gateway2 { get; set; }

    public string gateway3 { get; set; }

    public string gateway4 { get; set; }

    public string language { get; set; }

    public string contmode { get; set; }

    public string freestart { get; set; }

    public string connectedip { get; set; }

    public string site
    {
      get => "syssettings";
    }

    public string Reset { get; set; }

    public string mode
    {
      get => "2-";
    }
  }
}
