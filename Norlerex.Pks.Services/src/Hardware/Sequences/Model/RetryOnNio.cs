/*
 * Retry settings: enable flag, retry count before part failure, screwdriver program number and an
 * optional, nullable repair program number.
 */
using MessagePack;

namespace Norlerex.Pks.Services.Hardware.Sequences.Model
{
    [MessagePackObject]
    public class RetryOnNio
    {
        [Key(0)]
        public bool IsEnabled { get; set; }

        [Key(1)]
        public int RetryCountOnNioUntilPartFailure { get; set; }

        [Key(2)]
        public int ProgramNumberScrewdriver { get; set; }

        [Key(3)]
        public int? RepairProgramNumberScrewdriver { get; set; }
    }
}
