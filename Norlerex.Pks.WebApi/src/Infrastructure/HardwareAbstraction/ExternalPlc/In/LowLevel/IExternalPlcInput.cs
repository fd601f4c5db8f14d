/*
 * Low-level reads of PLC input lines: status flags, the selected program number, and any pin by
 * number.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.LowLevel
{
    public interface IExternalPlcInput
    {
        bool IsSelectedProgramSet();

        bool WasIo();

        bool IsReady();

        int SelectedProgramm();

        bool GetValue(int pin);
    }
}
