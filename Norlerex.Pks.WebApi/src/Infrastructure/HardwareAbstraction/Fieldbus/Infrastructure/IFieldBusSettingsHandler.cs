using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure
{
    /// <summary>
    /// Reads and writes the module configuration for a given fieldbus type.
    /// </summary>
    public interface IFieldBusSettingsHandler
    {
        /// <summary>
        /// Reads the informations of the current fieldbus module
        /// </summary>
        /// <returns>informations if the fieldbusmodule</returns>
        Task<FieldBusInfo> ReadFieldbusSettings(FieldBusTypes fieldBusType);

        /// <summary>
        /// Sets the fieldbus settings on the module
        /// This operation may require a module reset, caller is responsable to do this if required
        /// </summary>
        /// <param name="fieldBusInfo"></param>
        /// <param name="fieldBusType">the type of fieldbus module that should be written. Neccessary to detect address offsets</param>
        /// <returns>true if settings were written, false otherweisw</returns>
        Task<bool> WriteFieldBusSettings(FieldBusInfo fieldBusInfo, FieldBusTypes fieldBusType);
    }
}
