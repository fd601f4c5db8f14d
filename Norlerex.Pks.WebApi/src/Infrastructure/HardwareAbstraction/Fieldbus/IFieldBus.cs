using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus
{
    /// <summary>
    /// High level access to the serial fieldbus module.
    /// </summary>
    public interface IFieldBus
    {
        /// <summary>
        /// True = Communication with module established
        /// False = No communication was possible
        /// </summary>
        bool IsFieldbusAvailable { get; }

        /// <summary>
        /// The detected fieldbus type
        /// </summary>
        FieldBusTypes FieldBusType { get; }

        /// <summary>
        /// Activates all fieldbus related tasks
        /// Check  <see cref="IsFieldbusAvailable"/> if after/while this method is running
        /// </summary>
        Task StartFieldBus(bool isUnitTest = false);

        /// <summary>
        /// Reads the current fieldbus informations
        /// </summary>
        Task<FieldBusInfo> GetFieldBusSettings();

        /// <summary>
        /// Writes the given fieldbus informations to the field bus module
        /// </summary>
        /// <param name="fieldBusInfo">fieldbus informations to write</param>
        Task WriteFieldBusSettings(FieldBusInfo fieldBusInfo, FieldBusTypes fieldBusType);

        /// <summary>
        /// Reads out the current inputs from fieldbus modul
        /// Fieldbus must be <see cref="IsFieldbusAvailable"/>
        /// </summary>
        Task<FieldbusInputs> ReadInputs();

        /// <summary>
        /// Writes all neccessary fieldbus outputs
        /// Fieldbus must be <see cref="IsFieldbusAvailable"/>
        /// </summary>
        /// <param name="outputs">values to write</param>
        Task WriteOutputs(FieldbusOutputs outputs);

        /// <summary>
        /// The heartbeat value should toggle on each call so the remote side can see the link is
        /// alive.
        /// </summary>
        Task WriteHeartbeat(bool heartBeatValue);
    }
}
