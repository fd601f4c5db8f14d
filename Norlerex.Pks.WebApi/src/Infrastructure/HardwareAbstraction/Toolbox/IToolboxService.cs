/*
 * Toolbox contract that reads the selected tool number and pins, normally or inverted, and sets
 * result and ready outputs.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Toolbox
{
    public interface IToolboxService
    {
        int GetSelectedToolNumber();

        bool GetPin(int pin);

        bool GetPinWithInvertedLogic(int pin);

        void SetIoNio(bool wasIo);

        void RemoveIoNio();

        void SetReady(bool value);
    }
    /// <summary>
    /// Pins 5, 4, 23 and 26 are also ExternalPlcInSignals WasIo, IsReadyIndicatingThightening,
    /// Programm5 and Programm6.
    /// </summary>
    public static class ToolboxPins
    {
        // Pins in GPiO with Pin numbers

        public const int Pin0 = 5;

        public const int Pin1 = 4;

        public const int Pin2 = 23;

        public const int StartFreigabe = 26;

        public const int NIO = 3;

        public const int Ready = 49;

        public const int IO = 115;
    }
}
