/*
 * Per-hardware reader of device information at an address: the serial number and software version
 * as strings, plus a domain SystemData record, each with cancellation.
 */
using Norlerex.Domain.Models.Topics.DeviceInformations;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.SystemInformation.Algorithms
{
    public interface IConcreteDownloaderForSystemInformation
    {
        Task<string> SerialNumberAsync(string address, CancellationToken cancelToken);
        Task<string> SoftwareVersionAsync(string address, CancellationToken cancelToken);
        Task<SystemData> SystemDataAsync(string address, CancellationToken cancelToken);
    }
}
