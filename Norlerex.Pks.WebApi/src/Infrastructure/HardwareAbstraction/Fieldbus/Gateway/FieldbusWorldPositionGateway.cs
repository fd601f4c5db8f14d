/*
 * Sends a world position to the fieldbus module as a single outputs write. The coordinates are
 * swapped into the output fields, Y into Angle and X into Distance, and each one is cast to ushort
 * to fit a 16-bit register.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.ProcessData.WorldPositions;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Gateway
{
    public class FieldbusWorldPositionGateway : IFieldbusWorldPositionGateway
    {
        private readonly IFieldBus FieldBus;

        public FieldbusWorldPositionGateway(IFieldBus fieldBus)
        {
            FieldBus = fieldBus;
        }

        public async Task WriteWorldPosition(WorldPositionDto position)
        {
            await FieldBus.WriteOutputs(new FieldbusOutputs
            {
                Angle = (ushort)position.Y,
                Distance = (ushort)position.X,
                Z = (ushort)position.Z
            });
        }
    }
}
