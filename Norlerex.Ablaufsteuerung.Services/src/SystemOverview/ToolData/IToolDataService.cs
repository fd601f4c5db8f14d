/*
 * Declares loading tool data items as a list by GET and saving a single item by POST. Only the
 * interface-level /systemoverview/tooldata path is given, with none on either method.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolData.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolData
{
    [ApiPath("/systemoverview/tooldata")]
    public interface IToolDataService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<List<ToolDataItem>> LoadToolDataList();

        [ApiMethod(ApiMethod.Post)]
        Task SaveToolDataItem(ToolDataItem toolDataItem);
    }
}
