namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction
{
    /// <summary>
    /// GPIO numbers for the station status signals; a number must not be reused by another pin
    /// class.
    /// </summary>
    public static class GpioPins
    {
        // Pins in GPiO with Pin numbers

        /// <summary>
        /// Indikation "Ready to Pick": Idle – Input at PE
        /// </summary>
        public const int Ready = 112;

        /// <summary>
        /// Ready too Pick / Set Y- power / Rotation – Output 
        /// </summary>
        public const int Io = 7;

        /// <summary>
        /// Mount not OK: Screw Position / Start – Input 
        /// </summary>
        public const int Nio = 20;
    }
}
