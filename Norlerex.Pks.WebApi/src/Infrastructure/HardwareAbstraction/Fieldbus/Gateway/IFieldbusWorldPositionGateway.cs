/*
 * Gateway contract that asynchronously writes a world position to the fieldbus.
 */
using Norlerex.Pks.Services.Hardware.ProcessData.WorldPositions;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Gateway
{
    public interface IFieldbusWorldPositionGateway
    {
        Task WriteWorldPosition(WorldPositionDto position);
    }
}
