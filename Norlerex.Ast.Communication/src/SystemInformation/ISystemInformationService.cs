/*
 * Service-level contract offering the same three reads as IConcreteDownloaderForSystemInformation:
 * serial number, software version and SystemData for a device address.
 */
using Norlerex.Domain.Models.Topics.DeviceInformations;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.SystemInformation
{
    public interface ISystemInformationService
    {
        Task<string> SerialNumber(string address, CancellationToken cancelToken);
        Task<string> SoftwareVersion(string address, CancellationToken cancelToken);
        Task<SystemData> GetSystemData(string address, CancellationToken cancelToken);
    }
}
