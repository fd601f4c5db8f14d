/*
 * Declares one GET under /systemoverview/toolstate that returns tool state items as a list. Unlike
 * IToolDataService, it has no save method.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolState.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolState
{
    [ApiPath("/systemoverview/toolstate")]
    public interface IToolStateService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<List<ToolStateItem>> LoadToolStateList();
    }
}
