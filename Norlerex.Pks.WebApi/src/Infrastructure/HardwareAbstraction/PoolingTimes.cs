/*
 * Polling and wait times for the hardware loops; only the two names ending in Milliseconds state
 * their unit.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction
{
    public static class PoolingTimes
    {
        public const int PlcProgrammSetTiming = 50;

        public const int PlcRestart = 200;

        public const int PlcSignalForReadyChange = 50;

        /// <summary>
        /// The tightening controller ready signal is polled at 5, ten times as often as the PLC
        /// ready signal at 50.
        /// </summary>
        public const int AstSignalReadyChange = 5;

        public const int WaitForPartSensor = 600;

        public const int ToolboxWaitForPart = 100;

        public const int AstSignalWaitForTightening = 5;

        public const int WaitAfterSettingReadyMilliseconds = 200;

        public const int WaitAfterProgrammSetMilliseconds = 250;

        public const int WaitForPoolingAfterStart = 10000;
    }
}
