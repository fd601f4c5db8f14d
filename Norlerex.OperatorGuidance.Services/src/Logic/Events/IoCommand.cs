/*
 * Result record whose constructor sets WasIo to true; everything else is inherited.
 */
namespace Norlerex.OperatorGuidance.Services.Logic.Events
{
  public class IoCommand : CommandBase
  {
    public IoCommand()
    {
      WasIo = true;
    }
  }
}
