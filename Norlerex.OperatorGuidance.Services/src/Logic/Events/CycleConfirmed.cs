/*
 * Empty class with no members, so only its type can carry meaning.
 */
namespace Norlerex.OperatorGuidance.Services.Logic.Events
{
  public class CycleConfirmed { }
}
