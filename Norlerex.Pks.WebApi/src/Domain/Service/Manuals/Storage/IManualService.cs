/*
 * Declares a single read that returns the ManualCollection.
 */
using Norlerex.Pks.Services.Hardware.Service.Manuals.Model;

namespace Norlerex.Pks.WebApi.Domain.Service.Manuals.Storage
{
    public interface IManualService
    {
        ManualCollection GetManualCollection();
    }
}
