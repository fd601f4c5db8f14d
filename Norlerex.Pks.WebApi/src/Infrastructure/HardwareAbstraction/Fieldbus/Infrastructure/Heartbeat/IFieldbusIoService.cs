/*
 * Starts and stops the fieldbus I/O service.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure.Heartbeat
{
    public interface IFieldbusIoService
    {
        void Start();

        void Stop();
    }
}
