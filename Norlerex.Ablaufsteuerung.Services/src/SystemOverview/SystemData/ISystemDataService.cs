/*
 * Declares one GET under /systemoverview/systemdata that loads system data items as a list. The
 * method has no ApiPath of its own, only the interface-level one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemData
{
    [ApiPath("/systemoverview/systemdata")]
    public interface ISystemDataService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<List<SystemDataItem>> LoadSystemDataList();
    }
}
