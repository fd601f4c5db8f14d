/*
 * Message carrying only the serial number for a process stop.
 */
namespace Norlerex.OperatorGuidance.Services.Logic.Events
{
  public class StopProcessCommand
  {
    public string SerialNumber { get; set; }
  }
}
