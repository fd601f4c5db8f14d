namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.Out
{
    /// <summary>
    /// Writes signals to the external controller.
    /// </summary>
    public interface IExternalPlcOutput
    {
        void SetSystemOk(bool value);

        void SetProgrammOk(bool value);

        void SetPartDone(bool value);

        /// <summary>
        /// At this point in time, the sensors have found a valid position (or is searching)
        /// </summary>
        void IsValidPositionDetected(bool value);

        /// <summary>
        /// Reached Position number x
        /// </summary>
        void ReachedPosition(int positionNumber);

        /// <summary>
        /// Sets all outputs back to their idle state.
        /// </summary>
        void Reset();

        bool GetValue(int pin);

        void ToggleOutput(int pin);
    }
}
