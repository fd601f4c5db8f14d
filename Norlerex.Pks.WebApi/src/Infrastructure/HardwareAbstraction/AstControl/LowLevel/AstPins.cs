/*
 * GPIO pin numbers for the tightening controller: system state, result, ready, start, start
 * release, and seven program lines Program0 to Program6.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.LowLevel
{
    /// <summary>
    /// Every number here is also used in ExternalPlcInSignals or ExternalPlcOutSignals, so changing
    /// one here leaves those unchanged.
    /// </summary>
    public static class AstPins
    {
        public const int SystemIo = 66;

        public const int Io = 67;

        public const int Nio = 69;

        public const int Ready = 68;

        public const int Start = 47;

        public const int StartFreigabe = 46;

        public const int Program0 = 27;

        public const int Program1 = 65;

        public const int Program2 = 22;

        public const int Program3 = 61;

        public const int Program4 = 30;

        public const int Program5 = 60;

        public const int Program6 = 31;
    }
}
