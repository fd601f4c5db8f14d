/*
 * Position check for message steps; it always reports not in position, so position events never
 * advance a message step.
 */
namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState.Detection
{
    public class PositionDetectionDisplayMessage
    {
        private const bool ReturnAlwaysFalseBecauseMessageIsSentFromWebsiteToBackend = false;

        public virtual bool IsInPosition()
        {
            return false;
        }
    }
}
