/*
 * Immutable pair of source and destination paths for one file copy, set once through the
 * constructor.
 */
namespace Norlerex.OperatorGuidance.Services.Logic.NetworkSynchronization
{
  public class ComponentToSync
  {
    public string SourceFilePath { get; }
    public string DestinationFilePath { get; }

    public ComponentToSync(string sourceFilePath, string destinationFilePath)
    {
      SourceFilePath = sourceFilePath;
      DestinationFilePath = destinationFilePath;
    }
  }
}
