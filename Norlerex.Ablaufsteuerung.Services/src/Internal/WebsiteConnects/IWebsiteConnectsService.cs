/*
 * Declares one asynchronous operation that submits a WebsiteConnect record and completes without
 * returning a result.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.WebsiteConnects.Model;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.WebsiteConnects
{
    public interface IWebsiteConnectsService
    {
        Task SetWebsiteConnects(WebsiteConnect websiteConnects);
    }
}
