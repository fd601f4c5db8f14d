/*
 * Holds a step's starting NIO count and how many of those remain.
 */
namespace Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process
{
    public class NioCounterForStepModel
    {
        public int Remaining { get; set; }
        public int Default { get; set; }
    }
}
