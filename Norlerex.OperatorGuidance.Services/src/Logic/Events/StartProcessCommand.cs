/*
 * Message carrying only the serial number for a process start.
 */
namespace Norlerex.OperatorGuidance.Services.Logic.Events
{
  public class StartProcessCommand
  {
    public string SerialNumber { get; set; }
  }
}
