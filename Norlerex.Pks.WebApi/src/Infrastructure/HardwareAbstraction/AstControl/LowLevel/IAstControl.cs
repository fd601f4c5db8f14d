namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.LowLevel
{
    /// <summary>
    /// Low level access to the tool controller pins.
    /// </summary>
    public interface IAstControl
    {
        bool GetSystemState();

        bool IsReady();

        void StartFreigabe(bool start = true);

        /// <summary>
        /// The program number must fit in the seven program pins, range 0 to 127.
        /// </summary>
        void SetProgramm(int program);

        /// <summary>
        /// For output pins only during debug purposes
        /// </summary>
        /// <param name="pin">pin to test</param>
        bool GetPinValueInverted(int pin);

        /// <summary>
        /// Is only valid after tightening is finished
        /// </summary>
        bool? GetCycleResult();

        /// <summary>
        /// Only for debugging purposes
        /// </summary>
        void ToggleOutputValue(int pin);
    }
}
