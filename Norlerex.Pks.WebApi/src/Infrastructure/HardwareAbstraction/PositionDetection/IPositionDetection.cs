/*
 * Starts position detection and exposes the current world position as a read-only property.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection
{
    public interface IPositionDetection
    {
        void Start();

        public WorldPosition CurrentPosition { get; }
    }
}
