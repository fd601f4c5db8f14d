using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure
{
    /// <summary>
    /// Converts between IO structs and the raw fieldbus blocks.
    /// </summary>
    public interface IFieldBusIoHandler
    {
        /// <summary>
        ///  Writes io outputs
        /// The method only writes changed outputs but can be forced (resent same values)
        /// </summary>
        /// <param name="outputs">outputs to write</param>
        /// <param name="force">if true, also writes the same values again (only changes are written otherwise)</param>
        Task WriteFieldBusOutputs(FieldbusOutputs outputs, bool force);

        /// <summary>
        /// Reads the IO inputs from fieldbus module
        /// </summary>
        /// <returns>current IO  inputs</returns>
        Task<FieldbusInputs> ReadFieldBusInputs();

        /// <summary>
        /// Writes only the heartbeat bit, separate from the regular outputs.
        /// </summary>
        Task WriteHeartBeat(bool heartBeatValue);
    }
}
