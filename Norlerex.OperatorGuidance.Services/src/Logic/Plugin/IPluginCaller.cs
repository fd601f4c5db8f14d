/*
 * Contract that takes a serial number and returns a product code string.
 */
namespace Norlerex.OperatorGuidance.Services.Logic.Plugin
{
    public interface IPluginCaller
    {
        string GetProductCodeToSerialNumberIfPossible(string serialNumber);
    }
}
