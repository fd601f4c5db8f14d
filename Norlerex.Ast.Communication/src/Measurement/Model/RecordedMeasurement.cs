/*
 * One recording on a device, carrying the hardware type later used to pick its downloader.
 */
using Norlerex.Ast.Communication.HardwareDetection;

namespace Norlerex.Ast.Communication.Measurement.Model
{
  public class RecordedMeasurement
  {
    public string Identifier { get; set; }
    public string DisplayName { get; set; }

    public HardwareType DetectedHardwareType { get; set; }
  }

}
