/*
 * Two-state cycle outcome, Ok or NOk, with Ok as the default value 0.
 */
namespace Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast12.Model
{
    public enum ScrewDrivingCycleState
    {
        Ok,
        NOk
    }
}
