/*
 * Decides whether a given world position counts as being in position.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState
{
    public interface IInPositionDetection
    {
        bool IsInPosition(WorldPosition currentWorldPosition);
    }
}
