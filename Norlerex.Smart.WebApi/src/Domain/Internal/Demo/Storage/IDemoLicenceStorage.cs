/*
 * Storage contract for the demo licence: asynchronous read and reset, and a synchronous save.
 */
using Norlerex.Smart.Services.Hardware.Internal.Demo;

namespace Norlerex.Smart.WebApi.Domain.Internal.Demo.Storage;

public interface IDemoLicenceStorage
{
    Task<DemoLicence> Get();
    Task Reset();
    void SaveNewLicence(DemoLicence newItem);
}
