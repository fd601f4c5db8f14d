/*
 * Result record that adds nothing, so WasIo keeps its default false.
 */
namespace Norlerex.OperatorGuidance.Services.Logic.Events
{
  public class NioCommand : CommandBase
  {
  }
}
